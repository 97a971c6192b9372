/*
 * Lays out the credit text inside a clipped panel of the given height, which the credit panel
 * supplies from its Start. Each label is placed by lowering a single running y value from the top,
 * using one label step per line and a doubled step where a blank row separates sections. Only the
 * music name and the two link labels use their own current heights for spacing. All other labels
 * are one font size tall.
 */
using UnityEngine;

public class UICreditScrollPanel : MonoBehaviour {

	public void Create(int height, int fontSize)
	{
		// UIPanel과 Transform
		UIPanel panel = GetComponent<UIPanel>();
		Transform tr = transform;

		// ** UIPanel 사이즈 조정 **
		panel.SetRect(0, 0, Screen.width, height);
		// Soft clipping applies only at the top and bottom edges, with a depth of one padding.
		panel.clipSoftness = new Vector2(0, DMGameManager.DefaultPadding); // Scroll Bar와 같은 독특한 기능은 불가능하니, 따로 LINE으로 표시해주자.

		// ** UILabel 사이즈 조정 **

		// Transform
		Transform t00_lantaVelLabel = tr.Find("LantaVel Label");
		Transform t01_syrilioLabel = tr.Find("SYRILIO Label");
		Transform t02_artLabel = tr.Find("Art Label");
		Transform t03_cyvolinLabel = tr.Find("Cyvolin Label");
		Transform t04_musicLabel = tr.Find("Music Label");
		Transform t05_musicNameLabel = tr.Find("Music Name Label");
			 UILabel musicNameLabel = t05_musicNameLabel.GetComponent<UILabel>();
		Transform t06_incUrlLabel = tr.Find("incompetech Url Btn");
			 UILabel incUrlLabel = t06_incUrlLabel.GetComponent<UILabel>();
		Transform t07_licUrlLabel = tr.Find("Licensed Url Btn");
			 UILabel licUrlLabel = t07_licUrlLabel.GetComponent<UILabel>();

		// Sizes
		int padding = DMGameManager.DefaultPadding;
		Vector3 pos = Vector3.zero;
		int labelWidth = (int)(Screen.width - padding * 2);
		// Link text is 55% of the body font, with a floor of 8. For example, a body font of 36
		// gives 19, and a body font of 12 gives 6, which is raised to 8.
		int urlFontSize = (int)(fontSize * 0.55f);
		if (urlFontSize < 8)
		{
			urlFontSize = 8;
		}

		// LantaVelLabel - sizing & positioning
		UILabel lantaVelLabel = t00_lantaVelLabel.GetComponent<UILabel>();
		lantaVelLabel.width = labelWidth;
		lantaVelLabel.fontSize = lantaVelLabel.height = fontSize;

		// The first label sits at the panel's top edge, moved down by the soft-clip depth so it
		// starts inside the visible area. For example, a height of 548, a font of 36 and padding
		// 10 give (548 - 36)/2 - 10 = 246.
		pos.y = (height - fontSize) * 0.5f - panel.clipSoftness.y;
		t00_lantaVelLabel.localPosition = pos;

		// SYRILIOLabel - sizing & positioning
		UILabel syrilioLabel = t01_syrilioLabel.GetComponent<UILabel>();
		syrilioLabel.width = labelWidth;
		syrilioLabel.fontSize = syrilioLabel.height = fontSize;

		pos.y -= fontSize + padding;
		t01_syrilioLabel.localPosition = pos;

		// ArtLabel - sizing & positioning
		UILabel artLabel = t02_artLabel.GetComponent<UILabel>();
		artLabel.width = labelWidth;
		artLabel.fontSize = artLabel.height = fontSize;

		// A doubled step leaves an empty row between the names above and the next section heading.
		pos.y -= (fontSize + padding) * 2;
		t02_artLabel.localPosition = pos;

		// CyvolinLabel - sizing & positioning
		UILabel cyvolinLabel = t03_cyvolinLabel.GetComponent<UILabel>();
		cyvolinLabel.width = labelWidth;
		cyvolinLabel.fontSize = cyvolinLabel.height = fontSize;

		pos.y -= (fontSize + padding);
		t03_cyvolinLabel.localPosition = pos;

		// MusicLabel - sizing & positioning
		UILabel musicLabel = t04_musicLabel.GetComponent<UILabel>();
		musicLabel.width = labelWidth;
		musicLabel.fontSize = musicLabel.height = fontSize;

		// A doubled step again leaves an empty row before the music section.
		pos.y -= (fontSize + padding) * 2;
		t04_musicLabel.localPosition = pos;

		// MusicNameLabel - sizing & positioning
		musicNameLabel.width = labelWidth;
		musicNameLabel.fontSize = fontSize;
		musicNameLabel.spacingY = (int)(fontSize * 0.1f);

		// The music name label's height is read as it already stands, since Create never sets it.
		// The centre-to-centre gap is therefore half of each height plus one padding.
		pos.y -= (fontSize + musicNameLabel.height) * 0.5f + padding;
		t05_musicNameLabel.localPosition = pos;

		// incompetechUrlLabel
		incUrlLabel.width = labelWidth;
		incUrlLabel.fontSize = urlFontSize;

		pos.y -= (musicNameLabel.height + incUrlLabel.height) * 0.5f + padding;
		// The tap area covers 60% of the label width and matches the label's current height.
		t06_incUrlLabel.localPosition = pos;
		((BoxCollider)t06_incUrlLabel.GetComponent<Collider>()).size = new Vector3(labelWidth * 0.6f, incUrlLabel.height, 1);

		// licensedUrlLabel
		licUrlLabel.width = labelWidth;
		licUrlLabel.fontSize = urlFontSize;
		licUrlLabel.spacingY = (int)(urlFontSize * 0.1f);

		pos.y -= (incUrlLabel.height + licUrlLabel.height) * 0.5f + padding;
		// This label follows the same centre-to-centre rule. Its tap area covers 80% of the label
		// width.
		t07_licUrlLabel.localPosition = pos;
		((BoxCollider)t07_licUrlLabel.GetComponent<Collider>()).size = new Vector3(labelWidth * 0.8f, licUrlLabel.height, 1);
	}
}
