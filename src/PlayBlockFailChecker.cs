/*
 * Any collider that enters this trigger ends the round in defeat.
 */
using UnityEngine;

public class PlayBlockFailChecker : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        DMPlayManager.Instance.Defeat();
    }
}
