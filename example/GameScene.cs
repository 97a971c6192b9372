// The host's part of the main scene: the objects the game's code finds by name or needs placed, the
// prefabs and blank assets it loads from Resources, the inspector fields, tags, layers and device
// values (../shared/reference/scene.md). Load builds it all and runs DMGameManager's Awake first.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds the game's whole starting world in one call to Load. Device values, a fixed random
    /// seed, the prefs file path and the layer collision matrix are set first; then Resources
    /// entries and the scene's object trees are created between EngineHost.BeginLoad and EndLoad.
    /// RegisterAssets has to run before anything that makes a sprite, because every sprite takes
    /// its atlas from the static uiAtlas field that RegisterAssets fills. Node copies a parent's
    /// layer onto a child only when the child is created, so finished UI trees are relaid
    /// recursively with SetLayer. Prefabs are template objects registered under Resources paths;
    /// scene objects are built as roots with nested children.
    /// </summary>
    public static class GameScene
    {
        // Layers: UI widgets and tap colliders take no part in physics; home cubes meet only the glass
        // and each other; play shapes meet gates, fail checkers, obstacles, the ground and each other.
        public const int LayerUI = 5, LayerHomeWorld = 8, LayerHomeFalling = 9, LayerPlayFalling = 10, LayerTap = 11;

        /// <summary>
        /// The width and height also size the full-screen colliders and set the UI root's scale.
        /// Because the seed is fixed, every Load starts Random on the same sequence.
        /// </summary>
        public const int ScreenWidth = 720, ScreenHeight = 1280, RandomSeed = 12345;

        /// <summary>
        /// Filled once per Load by RegisterAssets with the base atlas. AddSprite hands this one
        /// atlas to every sprite, so a sprite built before RegisterAssets would get whatever the
        /// field held before. The SD, HD and UHD atlases are only registered and are never assigned
        /// here.
        /// </summary>
        static UIAtlas uiAtlas;

        // Builds the main scene, registers the prefabs and assets, then runs the Awakes.
        public static void Load(string prefsPath)
        {
            // Reset comes before every setting below, so the device, seed, prefs path and physics
            // values set afterwards are not undone by it.
            EngineHost.Reset();
            SetDevice();
            Random.InitState(RandomSeed);
            // This is set before EndLoad runs the Awakes, so any manager that reads saved values
            // in its Awake already uses this file.
            PlayerPrefs.FilePath = prefsPath;
            // The collision matrix is global to the layers rather than held by objects, so it can
            // be set before any object exists.
            SetPhysics();

            EngineHost.BeginLoad();
            // Assets come before prefabs and scene because the sprites of the UI prefabs and
            // widgets read uiAtlas, and uiAtlas is only set here.
            RegisterAssets();
            RegisterPrefabs();
            BuildMainObject();
            BuildCamera();
            BuildManagers();
            Build3D();
            BuildUI();
            // Every object created since BeginLoad is in place here, including the prefab
            // templates and the whole UI tree.
            EngineHost.EndLoad(typeof(DMGameManager));
        }

        // A phone: 720 x 1280, a strong GPU and CPU, top quality level, a gyroscope at rest.
        static void SetDevice()
        {
            Screen.width = ScreenWidth;
            Screen.height = ScreenHeight;
            SystemInfo.graphicsShaderLevel = 50;
            SystemInfo.graphicsMemorySize = 2048;
            SystemInfo.processorCount = 8;
            SystemInfo.supportsGyroscope = true;
            QualitySettings.qualityLevel = 5;
            Input.gyro.attitude = Quaternion.identity;
        }

        /// <summary>
        /// Fills the collision matrix from the layer constants. Any layer pair not named here keeps
        /// colliding. For example, a home cube (9) still hits the glass (8) and other home cubes,
        /// and a play shape (10) still hits the ground and obstacles, which sit on layer 0. A home
        /// cube passes through all of those.
        /// </summary>
        static void SetPhysics()
        {
            // Unity has 32 layers. Because the loop also reaches layers 5 and 11 themselves, UI
            // and tap colliders ignore each other too, so they serve only for taps and hit tests.
            for (int layer = 0; layer < 32; layer++)
            {
                Physics.IgnoreLayerCollision(LayerUI, layer);
                Physics.IgnoreLayerCollision(LayerTap, layer);
            }
            // Layer 0 holds the ground and the obstacle roots and bodies, so home cubes fall onto
            // the glass alone.
            Physics.IgnoreLayerCollision(LayerHomeFalling, 0);
            Physics.IgnoreLayerCollision(LayerHomeFalling, LayerPlayFalling);
            Physics.IgnoreLayerCollision(LayerPlayFalling, LayerHomeWorld);
        }

        #region Assets
        // Every sprite name the scene's widgets use or the code sets, with plain sizes.
        static List<UISpriteData> SpriteList()
        {
            // The list has 14 single sprites plus 4 grades times 3 levels, 26 entries in all. Each
            // call builds a new list, so each atlas gets its own copy.
            List<UISpriteData> list = new List<UISpriteData>();
            list.Add(SpriteData("button", 64, 64, 16));
            list.Add(SpriteData("white", 16, 16, 0));
            list.Add(SpriteData("life", 64, 56, 0));
            list.Add(SpriteData("tap", 48, 64, 0));
            list.Add(SpriteData("pause", 64, 64, 0));
            list.Add(SpriteData("question", 64, 64, 0));
            list.Add(SpriteData("close", 64, 64, 0));
            list.Add(SpriteData("notice", 32, 32, 0));
            list.Add(SpriteData("halo", 128, 128, 0));
            list.Add(SpriteData("post", 64, 64, 0));
            list.Add(SpriteData("credit", 64, 64, 0));
            list.Add(SpriteData("point", 64, 96, 0));
            list.Add(SpriteData("achievement_android", 64, 64, 0));
            list.Add(SpriteData("leaderboard_android", 64, 64, 0));
            foreach (string grade in new[] { "bronze", "silver", "gold", "diamond" })
            {
                for (int level = 1; level <= 3; level++)
                {
                    // For example, grade "silver" and level 2 give "grade_silver_2". The names run
                    // from grade_bronze_1 to grade_diamond_3.
                    list.Add(SpriteData("grade_" + grade + "_" + level, 128, 128, 0));
                }
            }
            return list;
        }

        /// <summary>
        /// The border value is stored only in borderLeft; the other borders keep their defaults.
        /// Only "button" is given a nonzero border (16).
        /// </summary>
        static UISpriteData SpriteData(string name, int width, int height, int border)
        {
            UISpriteData data = new UISpriteData();
            data.name = name;
            data.width = width;
            data.height = height;
            data.borderLeft = border;
            return data;
        }

        static UIAtlas Atlas(string path)
        {
            UIAtlas atlas = new UIAtlas();
            // The atlas name is the last path segment: "Texture/UI/atlas_ui_HD" gives
            // "atlas_ui_HD". A path with no '/' gives index -1 + 1 = 0, so the whole string
            // becomes the name.
            atlas.name = path.Substring(path.LastIndexOf('/') + 1);
            atlas.spriteList = SpriteList();
            Resources.Register(path, atlas);
            return atlas;
        }

        static void RegisterAssets()
        {
            uiAtlas = Atlas("Texture/UI/atlas_ui");
            // Each definition suffix gets its own atlas and eight materials, so 3 atlases and 24
            // materials are registered on top of the base atlas.
            foreach (string def in new[] { "SD", "HD", "UHD" })
            {
                Atlas("Texture/UI/atlas_ui_" + def);
                foreach (string name in new[] { "FallingObjHome{0}Material_low", "FallingObjHome{0}Material", "FallingObjHome{0}Material_special",
                    "FallingObjPlay{0}Material_low", "FallingObjPlay{0}Material", "FallingObjPlay{0}Material_special",
                    "Obstacle{0}Material", "Crack{0}Material" })
                {
                    // For example, "FallingObjPlay{0}Material_special" with "UHD" becomes
                    // "FallingObjPlayUHDMaterial_special" and is registered at
                    // "TexturePacker/FallingObjPlayUHDMaterial_special". The material carries the
                    // same name.
                    string matName = string.Format(name, def);
                    Resources.Register("TexturePacker/" + matName, new Material(matName));
                }
            }

            // The 13 clips DMSoundManager loads; only their lengths matter to the code.
            (string path, float seconds)[] clips =
            {
                ("Audio/BGM/Perspectives", 150f),
                ("Audio/BGM/Avec Soin", 140f),
                ("Audio/BGM/Peace of Mind", 160f),
                ("Audio/FX/8BIT RETRO Beep Smooth Sine (mono)", 0.2f),
                ("Audio/FX/Buttons_04", 0.3f),
                ("Audio/FX/UI SCI-FI Confirm Wet (stereo)", 0.5f),
                ("Audio/FX/PUZZLE Success Xylophone 2 One Note Delay (stereo)", 0.6f),
                ("Audio/FX/steps_horse_slow03", 0.4f),
                ("Audio/FX/ConcretePieceFall_02", 0.5f),
                ("Audio/FX/THUD Bright 02 (mono)", 0.6f),
                ("Audio/FX/Knock Door 3", 0.5f),
                ("Audio/FX/8BIT RETRO Jump Bounce Glide Up (mono)", 0.4f),
                ("Audio/FX/Magic_SpellHeal01", 1.2f),
            };
            foreach ((string path, float seconds) in clips)
            {
                // The clip is named after the last path segment, so "Audio/BGM/Avec Soin" becomes
                // a 140-second clip named "Avec Soin".
                Resources.Register(path, AudioClip.Create(path.Substring(path.LastIndexOf('/') + 1), seconds));
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// A child takes its parent's layer only at this moment; changing the parent's layer later
        /// does not reach existing children, which is what SetLayer is for. With a null parent the
        /// object is a root and keeps the default layer.
        /// </summary>
        static GameObject Node(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.parent = parent;
                go.layer = parent.gameObject.layer;
            }
            return go;
        }

        /// <summary>
        /// The position is relative to the parent. With a null parent it is the world position, as
        /// used for the Play Bottom Container.
        /// </summary>
        static GameObject Node(string name, Transform parent, Vector3 localPosition)
        {
            GameObject go = Node(name, parent);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>
        /// Full-screen blockers and tap checkers pass enabled false, so they take no taps until
        /// some other code enables their collider.
        /// </summary>
        static BoxCollider Box(GameObject go, Vector3 size, bool enabled = true)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.enabled = enabled;
            return box;
        }

        /// <summary>
        /// The collider keeps its default size. As a trigger it reports overlaps and does not stop
        /// bodies.
        /// </summary>
        static void Trigger(GameObject go)
        {
            go.AddComponent<BoxCollider>().isTrigger = true;
        }

        static GameObject Widget(Transform parent, string name)
        {
            GameObject go = Node(name, parent);
            go.AddComponent<UIWidget>();
            return go;
        }

        static GameObject Sprite(Transform parent, string name, string spriteName)
        {
            GameObject go = Node(name, parent);
            AddSprite(go, spriteName);
            return go;
        }

        /// <summary>
        /// The sprite always gets the shared uiAtlas, whatever atlas the resolution-specific
        /// entries hold.
        /// </summary>
        static UISprite AddSprite(GameObject go, string spriteName)
        {
            UISprite sprite = go.AddComponent<UISprite>();
            sprite.atlas = uiAtlas;
            sprite.spriteName = spriteName;
            return sprite;
        }

        static GameObject Label(Transform parent, string name)
        {
            GameObject go = Node(name, parent);
            go.AddComponent<UILabel>();
            return go;
        }

        // A UI button: a sprite with a collider and its click script.
        static GameObject Button<T>(Transform parent, string name, string spriteName) where T : Component
        {
            // The collider is 64 x 64 whatever the sprite's size, so every button's hit area is
            // the same unless it is resized elsewhere.
            GameObject go = Sprite(parent, name, spriteName);
            Box(go, new Vector3(64f, 64f, 1f));
            go.AddComponent<T>();
            return go;
        }

        // A label that is also a link button.
        static GameObject LabelButton<T>(Transform parent, string name) where T : Component
        {
            GameObject go = Label(parent, name);
            // A label button gets the same 64 x 64 collider as a sprite button, with no sprite.
            Box(go, new Vector3(64f, 64f, 1f));
            go.AddComponent<T>();
            return go;
        }

        /// <summary>
        /// Walks the subtree depth first and sets every descendant. This is needed because prefab
        /// roots made with a null parent start on layer 0 and pass that layer to their children.
        /// </summary>
        static void SetLayer(GameObject go, int layer)
        {
            go.layer = layer;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                SetLayer(go.transform.GetChild(i).gameObject, layer);
            }
        }
        #endregion

        #region Prefabs
        static void Prefab(string path, GameObject go)
        {
            // The object itself becomes the template stored under the path. The code registers
            // nothing else for a prefab.
            Resources.Register(path, go);
        }

        static void RegisterPrefabs()
        {
            // 3D
            GameObject light = Node("FallingObjPointLight", null);
            light.AddComponent<Light>();
            light.AddComponent<EchoLight>();
            light.AddComponent<SpecialFallingObjectLight>();
            Prefab("Prefab/3D/FallingObjPointLight", light);

            // Both home cubes are made the same way. Only the normal one gets the simple shadow
            // component, and each has its own texture name and script type.
            Prefab("Prefab/3D/HomeFallingNormalCube", HomeCube<HomeFallingNormalObject>("HomeFallingNormalCube", "home_normal", true));
            Prefab("Prefab/3D/HomeFallingSpecialCube", HomeCube<HomeFallingSpecialObject>("HomeFallingSpecialCube", "home_special", false));

            GameObject crack = Node("CrackTPObject", null);
            crack.AddComponent<MeshFilter>();
            crack.AddComponent<MeshRenderer>();
            crack.AddComponent<CrackTPObject>();
            Prefab("Prefab/3D/CrackTPObject", crack);

            Prefab("Prefab/3D/ObstacleCube", Obstacle("ObstacleCube", false));
            Prefab("Prefab/3D/ObstacleCylinder", Obstacle("ObstacleCylinder", true));

            // The last argument decides whether a shape gets a tap child. The three normal shapes
            // have none, while every special one, including the predict and ad cubes, has one.
            // There are nine play prefabs in all.
            Prefab("Prefab/3D/PlayFallingNormalCube", PlayShape<PlayFallingNormalObject>("PlayFallingNormalCube", FallingObjShapeType.Cube, "play_cube", false));
            Prefab("Prefab/3D/PlayFallingNormalSphere", PlayShape<PlayFallingNormalObject>("PlayFallingNormalSphere", FallingObjShapeType.Sphere, "play_sphere", false));
            Prefab("Prefab/3D/PlayFallingNormalCapsule", PlayShape<PlayFallingNormalObject>("PlayFallingNormalCapsule", FallingObjShapeType.Capsule, "play_capsule", false));
            Prefab("Prefab/3D/PlayFallingSpecialCube", PlayShape<PlayFallingSpecialAtlasObject>("PlayFallingSpecialCube", FallingObjShapeType.Cube, "play_special_cube", true));
            Prefab("Prefab/3D/PlayFallingSpecialSphere", PlayShape<PlayFallingSpecialAtlasObject>("PlayFallingSpecialSphere", FallingObjShapeType.Sphere, "play_special_sphere", true));
            Prefab("Prefab/3D/PlayFallingSpecialCapsule", PlayShape<PlayFallingSpecialAtlasObject>("PlayFallingSpecialCapsule", FallingObjShapeType.Capsule, "play_special_capsule", true));
            Prefab("Prefab/3D/PlayFallingSpecialPredictChangeCube", PlayShape<PlayFallingSpecialPredictChangeObject>("PlayFallingSpecialPredictChangeCube", FallingObjShapeType.Cube, "play_predict_change", true));
            Prefab("Prefab/3D/PlayFallingSpecialPredictDirectionCube", PlayShape<PlayFallingSpecialPredictDirectionObject>("PlayFallingSpecialPredictDirectionCube", FallingObjShapeType.Cube, "play_predict_direction", true));
            // The ad cube keeps the material of its prefab (the code never sets one).
            GameObject adCube = PlayShape<PlayFallingSpecialNativeADObject>("PlayFallingSpecialNativeADCube", FallingObjShapeType.Cube, null, true);
            // The texture name was null, so FallingBody added no DMTPMeshTexture, and this named
            // material is all the renderer has.
            adCube.GetComponent<MeshRenderer>().sharedMaterial = new Material("NativeADMaterial");
            Prefab("Prefab/3D/PlayFallingSpecialNativeADCube", adCube);

            GameObject blockContainer = Node("BlockContainer", null);
            blockContainer.AddComponent<PlayBlockContainer>();
            Prefab("Prefab/3D/BlockContainer", blockContainer);

            GameObject block = Node("Block", null);
            block.AddComponent<MeshFilter>();
            block.AddComponent<MeshRenderer>();
            // The block's collider is a trigger, so falling shapes are reported entering it rather
            // than stopped by it. The fail checker below works the same way.
            Trigger(block);
            block.AddComponent<PlayBlock>();
            Prefab("Prefab/3D/Block", block);

            GameObject failChecker = Node("BlockFailChecker", null);
            Trigger(failChecker);
            failChecker.AddComponent<PlayBlockFailChecker>();
            Prefab("Prefab/3D/BlockFailChecker", failChecker);

            // Particle systems: the auras of the specials and the dust loop until stopped; the bursts
            // play once (the code waits on isPlaying of both kinds).
            foreach (string name in new[] { "SpecialScoreBomb", "SpecialGravity", "SpecialLightning", "SpecialPredictChange", "HomeDustPS", "PlayDustPS" })
            {
                // These six are built with loop true.
                Prefab("Prefab/PS/" + name, ParticleNode(name, true));
            }
            foreach (string name in new[] { "SpecialScoreBomb_afterTap", "SpecialGravity_afterTap", "SpecialLightning_afterTap",
                "FallingObjDestroy_Med", "FallingObjDestroy_Low", "FallingObjCollisionA", "FallingObjCollisionB" })
            {
                // These seven are built with loop false.
                Prefab("Prefab/PS/" + name, ParticleNode(name, false));
            }

            // UI
            GameObject rewardPanel = Node("Grade Reward Panel", null);
            rewardPanel.AddComponent<UIPanel>();
            rewardPanel.AddComponent<UIGradeRewardPanel>();
            Sprite(rewardPanel.transform, "Background", "white");
            // The content sits under "Celebration Box", and the reward button's icon and labels
            // sit under the button, so their paths run through both parents.
            Transform box = Sprite(rewardPanel.transform, "Celebration Box", "button").transform;
            Label(box, "Desc");
            Sprite(box, "Icon Halo", "halo");
            // The grade icon starts on the first of the twelve grade sprites.
            Sprite(box, "Grade Icon", "grade_bronze_1");
            Transform rewardBtn = Button<UIGradeRewardBtn>(box, "Reward Btn", "button").transform;
            Label(rewardBtn, "Get Reward");
            Sprite(rewardBtn, "Life Icon", "life");
            Label(rewardBtn, "Amount");
            UIPrefab("Prefab/UI/Grade Reward Panel", rewardPanel);

            GameObject item = Node("Grade Achievement Item", null);
            item.AddComponent<UIWidget>();
            item.AddComponent<UIGradeAchieveItem>();
            Label(item.transform, "Level");
            Label(item.transform, "Title");
            Label(item.transform, "Desc");
            // "Foreground" and "Label" are children of the bar, not of the item.
            Transform bar = Sprite(item.transform, "Progress Bar", "white").transform;
            Sprite(bar, "Foreground", "white");
            Label(bar, "Label");
            Label(item.transform, "Prev Level Cond");
            Label(item.transform, "Next Level Cond");
            Transform itemRewardBtn = Button<UIGradeAchieveItemRewardBtn>(item.transform, "Reward Btn", "button").transform;
            Label(itemRewardBtn, "Exp");
            Sprite(itemRewardBtn, "Life Icon", "life");
            Label(itemRewardBtn, "Life Count");
            Sprite(itemRewardBtn, "Line Vertical", "white");
            Sprite(item.transform, "Line", "white");
            UIPrefab("Prefab/UI/Grade Achievement Item", item);

            // Label with a null parent makes a bare root label, and the script is added to that
            // same object.
            GameObject countLabel = Label(null, "Resume Count Label");
            countLabel.AddComponent<UIResumeCountLabel>();
            UIPrefab("Prefab/UI/Resume Count Label", countLabel);

            GameObject followLabel = Label(null, "Play Follow Label");
            followLabel.AddComponent<UIFollowTarget>();
            followLabel.AddComponent<UIPlayFollowLabel>();
            UIPrefab("Prefab/UI/Play Follow Label", followLabel);

            GameObject doorBtn = Widget(null, "Behind3DTapDoorBtn");
            // The strip is 144 units wide and full height, a fifth of the 720-unit screen, because
            // one UI unit is one pixel.
            Box(doorBtn, new Vector3(144f, 1280f, 1f));
            doorBtn.AddComponent<Behind3DTapDoorBtn>();
            UIPrefab("Prefab/UI/Behind3DTapDoorBtn", doorBtn);

            UIPrefab("Prefab/UI/PlayTapSprite", Sprite(null, "PlayTapSprite", "white"));
        }

        static GameObject ParticleNode(string name, bool loop)
        {
            GameObject go = Node(name, null);
            // loop is the only setting made; everything else keeps the ParticleSystem defaults.
            go.AddComponent<ParticleSystem>().loop = loop;
            return go;
        }

        static void UIPrefab(string path, GameObject go)
        {
            // The layer is set before registering, so the template already carries LayerUI on
            // every child.
            SetLayer(go, LayerUI);
            Prefab(path, go);
        }

        // The parts every falling object has (FallingObject.Awake), with the mesh texture.
        static GameObject FallingBody(string name, int layer, string textureName)
        {
            GameObject go = Node(name, null);
            // The layer is set before the tap child is made. Node would copy it, but HomeCube and
            // PlayShape overwrite the child's layer with LayerTap anyway.
            go.layer = layer;
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<AudioSource>();
            // A null texture name, as for the ad cube, adds no DMTPMeshTexture.
            if (textureName != null)
            {
                go.AddComponent<DMTPMeshTexture>().texture = textureName;
            }
            return go;
        }

        static GameObject HomeCube<T>(string name, string textureName, bool shadow) where T : HomeFallingObject
        {
            GameObject go = FallingBody(name, LayerHomeFalling, textureName);
            // The root's box collider on LayerHomeFalling takes part in physics. The tap child's
            // collider is on LayerTap, which ignores every layer, so it is hit only by taps.
            go.AddComponent<BoxCollider>();
            if (shadow)
            {
                go.AddComponent<FS_ShadowSimple>();
            }
            GameObject tap = Node("Falling Tap Collider", go.transform);
            tap.layer = LayerTap;
            tap.AddComponent<BoxCollider>();
            tap.AddComponent<HomeFallingTapCollider>();
            // The object script is added last, after the body, collider, optional shadow and tap
            // child are in place.
            go.AddComponent<T>();
            return go;
        }

        static GameObject PlayShape<T>(string name, FallingObjShapeType shape, string textureName, bool special) where T : PlayFallingObject
        {
            GameObject go = FallingBody(name, LayerPlayFalling, textureName);
            // Every play shape carries this tag, whether normal or special.
            go.tag = PlayFallingObject.TagFalling;
            ShapeCollider(go, shape);
            if (special)
            {
                GameObject tap = Node("Falling Special Tap Collider", go.transform);
                tap.layer = LayerTap;
                // The tap child gets the same collider shape as the body, so its hit area matches
                // the visible shape.
                ShapeCollider(tap, shape);
                tap.AddComponent<PlayFallingSpecialTapCollider>();
            }
            go.AddComponent<T>();
            return go;
        }

        // Unity's primitive meshes and their default colliders: a unit cube, a sphere of diameter 1,
        // a capsule 1 wide and 2 high.
        static void ShapeCollider(GameObject go, FallingObjShapeType shape)
        {
            // The default branch catches Cube and any other enum value, so any shape not named
            // here gets a box.
            switch (shape)
            {
                case FallingObjShapeType.Sphere: go.AddComponent<SphereCollider>(); break;
                case FallingObjShapeType.Capsule: go.AddComponent<CapsuleCollider>(); break;
                default: go.AddComponent<BoxCollider>(); break;
            }
        }

        // Obstacle root: a kinematic body tagged "Obstacle", so a hit on its "Body" reports the root.
        static GameObject Obstacle(string name, bool cylinder)
        {
            GameObject go = Node(name, null);
            // The root and its children are made with no parent, so all of them stay on layer 0.
            // Play shapes collide with them; home cubes and UI do not.
            go.tag = DMGameManager.TagObstacle;
            go.AddComponent<Rigidbody>().isKinematic = true;

            GameObject body = Node("Body", go.transform);
            body.AddComponent<MeshFilter>();
            body.AddComponent<MeshRenderer>();
            // The cylinder's depth runs along z (PlayObstacleBody scales z to 3.1).
            if (cylinder)
            {
                // Unity numbers CapsuleCollider axes 0 = x, 1 = y, 2 = z, so 2 lays the capsule
                // along z.
                body.AddComponent<CapsuleCollider>().direction = 2;
            }
            else
            {
                body.AddComponent<BoxCollider>();
            }
            body.AddComponent<DMTPMeshTexture>().texture = cylinder ? "obstacle_cylinder" : "obstacle_cube";
            body.AddComponent<PlayObstacleBody>();

            GameObject depth = Node("DepthCollisionChecker", go.transform);
            // The sphere trigger is a sibling of "Body" under the root, not part of the body.
            depth.AddComponent<SphereCollider>().isTrigger = true;
            depth.AddComponent<PlayObstacleDepthCollisionChecker>();

            go.AddComponent<PlayObstacleObject>();
            return go;
        }
        #endregion

        #region Scene
        static void BuildMainObject()
        {
            // The game, quality, home and play managers share this one root. The data managers sit
            // on the "Data" child below it.
            GameObject main = Node("Game Manager", null);
            main.AddComponent<DMGameManager>();
            main.AddComponent<DMQualityManager>();
            main.AddComponent<DMHomeManager>();
            // The defeat clip is 1.5 seconds long and is attached to the play manager.
            main.AddComponent<DMPlayManager>().defeatAudioClip = AudioClip.Create("Defeat", 1.5f);

            GameObject data = Node("Data", main.transform);
            data.AddComponent<DMDataManager>();
            data.AddComponent<DMDataGradeManager>();
            data.AddComponent<DMDataGradeHomeManager>();
            data.AddComponent<DMDataGradePlayManager>();
            data.AddComponent<DMDataGradeGameManager>();
        }

        // The camera looks along +z at home; its z is moved by DMGameManager.CreateCamera.
        static void BuildCamera()
        {
            GameObject container = Node("Camera Container", null);
            // The whoosh clip sits on the container, not on the camera.
            container.AddComponent<AudioSource>().clip = AudioClip.Create("Whoosh", 1.2f);

            // The camera is at local z -10 under the container, 10 units in front of the origin
            // where the 3D world is centred.
            GameObject cam = Node("Main Camera", container.transform, new Vector3(0f, 0f, -10f));
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>().fieldOfView = 60f;
        }

        static void BuildManagers()
        {
            // Each manager is its own root object, apart from the two that share the Google Play
            // object below.
            Node("Level Manager", null).AddComponent<DMLevelManager>();

            GameObject sound = Node("Sound Manager", null);
            sound.AddComponent<AudioSource>();
            sound.AddComponent<DMSoundManager>();

            Node("Notification Manager", null).AddComponent<DMNotificationManager>();

            // Both on one object, so they share one DMGooglePlayServiceManager.
            GameObject googlePlay = Node("Google Play Manager", null);
            googlePlay.AddComponent<DMLeaderboardManager>();
            googlePlay.AddComponent<DMAchievementManager>();

            Node("IAP Manager", null).AddComponent<DMIAPManager>();
            Node("AD More Games Manager", null).AddComponent<DMADMoreGamesManager>();
        }

        // The 3D world at the origin: the view is 11 wide, its bottom edge at y -8 (DMGameManager).
        static void Build3D()
        {
            // Four containers hang under this root. The Play Bottom Container is kept out of it
            // and made a root of its own.
            GameObject root = Node("3D Container", null);
            root.AddComponent<DM3DContainer>();

            GameObject home = Node("Home Falling Object Container", root.transform);
            home.AddComponent<AudioSource>();
            home.AddComponent<HomeFallingObjectContainer>();

            // Cracks are placed at the contact's x and y in this container's plane, so it sits at
            // the origin, level with the glass the home cubes land on.
            GameObject crack = Node("Crack Container", root.transform);
            crack.AddComponent<CrackContainer>();
            foreach (string size in new[] { "Big", "Mid", "Small" })
            {
                // These are three non-looping particle systems, one per crack size, placed under
                // the crack container with their names as given.
                ParticleNode("Brocken Glasses " + size, false).transform.parent = crack.transform;
            }

            GameObject obstacles = Node("Obstacle Container", root.transform);
            PlayObstacleContainer obstacleContainer = obstacles.AddComponent<PlayObstacleContainer>();
            // The obstacle container is given two empty meshes and two physic materials. Only the
            // bouncy material is changed from its defaults.
            obstacleContainer.cubeMesh = new Mesh();
            obstacleContainer.cylinderMesh = new Mesh();
            obstacleContainer.physicMatNormal = new PhysicMaterial("Normal");
            obstacleContainer.physicMatBouncy = new PhysicMaterial("Bouncy");
            // A bounciness of 1 makes a contact lose no energy to bounce, unlike the Normal
            // material left at its defaults.
            obstacleContainer.physicMatBouncy.bounciness = 1f;

            GameObject play = Node("Play Falling Object Container", root.transform);
            play.AddComponent<PlayFallingObjectContainer>();

            // Gates at DMPlayManager.GatePosY; their fail checkers end up at y -8, on the view's edge.
            Node("Play Bottom Container", null, new Vector3(0f, DMPlayManager.GatePosY, 0f)).AddComponent<PlayBottomContainer>();

            // The glass the home cubes land on (top at y -7) and, under the fail checkers, the ground.
            GameObject glass = Node("Glass", root.transform, new Vector3(0f, -7f - DMGameManager.WallThickness * 0.5f, 0f));
            // Only the glass is on LayerHomeWorld, so it is the one surface home cubes land on.
            // Play shapes ignore it.
            glass.tag = "Crack";
            glass.layer = LayerHomeWorld;
            Box(glass, new Vector3(DMGameManager.ScreenWidthIn3D + 2f * DMGameManager.WallThickness, DMGameManager.WallThickness, 6f));

            // The centre is half the ground depth below -12, so the top face is at y -12, with a
            // 30 x 30 footprint. The ground is on layer 0, which home cubes ignore.
            GameObject ground = Node("Ground", root.transform, new Vector3(0f, -12f - DMPlayManager.GroundDepth * 0.5f, 0f));
            Box(ground, new Vector3(30f, DMPlayManager.GroundDepth, 30f));
        }

        static void BuildUI()
        {
            GameObject uiRoot = Node("UI Root", null);
            // The root's layer is set before any child exists, so every Node made under it copies
            // LayerUI.
            uiRoot.layer = LayerUI;
            // 2 / 1280 = 0.0015625, so a widget 1280 units tall becomes 2 world units, the full
            // height of the orthographic camera below, whose half height is 1.
            uiRoot.transform.localScale = Vector3.one * (2f / ScreenHeight);
            // NGUI's UI camera: orthographic, 2 units high, so one UI unit is one pixel under the root.
            GameObject cameraObj = Node("Camera", uiRoot.transform);
            Camera uiCamera = cameraObj.AddComponent<Camera>();
            uiCamera.orthographic = true;
            uiCamera.orthographicSize = 1f;
            Transform cam = cameraObj.transform;

            // The groups are added under the UI camera in this order. BuildPanels comes last, so
            // its panels are the last children.
            BuildGeneral(cam);
            BuildHome(cam);
            BuildPlay(cam);
            BuildResult(cam);
            BuildPanels(cam);

            // The final pass puts the whole tree on LayerUI whatever each child was given, so it
            // also covers objects whose layer was changed after creation.
            SetLayer(uiRoot, LayerUI);
        }

        static void BuildGeneral(Transform cam)
        {
            Transform general = Widget(cam, "General Container").transform;
            general.gameObject.AddComponent<UIGeneralContainer>();

            GameObject moreLife = Widget(general, "More Life Btn");
            // The More Life button is a bare widget with a 180 x 108 hit area. The buy button sits
            // inside it as a child with the same size.
            Box(moreLife, new Vector3(180f, 108f, 1f));
            moreLife.AddComponent<UIGeneralMoreLifeBtn>();
            Sprite(moreLife.transform, "Background", "button");
            Sprite(moreLife.transform, "Icon", "life");
            Label(moreLife.transform, "Label");
            Node("HUD", moreLife.transform).AddComponent<HUDText>();

            // One buy button: DMIAPProduct has the one product Life_1.
            GameObject buy = Sprite(moreLife.transform, "Buy Life Btn", "button");
            Box(buy, new Vector3(180f, 108f, 1f));
            buy.AddComponent<UIGeneralBuyLifeBtn>();
            Sprite(buy.transform, "Icon", "life");
            Label(buy.transform, "Count Label");
            Label(buy.transform, "Price Label");

            // This blocker covers the whole 720 x 1280 screen but starts disabled.
            Box(Widget(general, "Tap Blocker"), new Vector3(ScreenWidth, ScreenHeight, 1f), false);
        }

        static void BuildHome(Transform cam)
        {
            GameObject home = Widget(cam, "Home Container");
            home.AddComponent<UIHomeContainer>();

            // The top row is a plain node with no widget, and its buttons are its children.
            Transform top = Node("Top Container", home.transform).transform;
            top.gameObject.AddComponent<UIHomeTopContainer>();
            Transform grade = Button<UIHomeGradeBtn>(top, "Grade Btn", "grade_bronze_1").transform;
            Sprite(grade, "Reward Notice", "notice");
            Button<DMUIHomeAchievementBtn>(top, "Achievement Btn", "achievement_android");
            Button<DMUIHomeLeaderboardBtn>(top, "Leaderboard Btn", "leaderboard_android");
            Button<DMUIHomePostBtn>(top, "Post Btn", "post");
            Button<UIHomeCreditBtn>(top, "Credit Btn", "credit");
            // AddComponent goes on the object that Sprite returns, so the script shares the
            // "point" sprite's object.
            Sprite(top, "Point Free Life", "point").AddComponent<UIHomePointFreeLiveContainer>();

            // The play button and the more-games button each hold a child label named "Label".
            Label(Button<UIHomePlayBtn>(home.transform, "Play Btn", "button").transform, "Label");
            Label(Button<UIHomeMoreGamesBtn>(home.transform, "More Games Btn", "button").transform, "Label");
        }

        static void BuildPlay(Transform cam)
        {
            Transform play = Widget(cam, "Play Container").transform;
            play.gameObject.AddComponent<UIPlayContainer>();

            Node("Tap Container", play).AddComponent<UIPlayTapContainer>();

            Transform top = Node("Top Container", play).transform;
            top.gameObject.AddComponent<UIPlayTopContainer>();
            Sprite(top, "Tap Count Icon", "tap");
            Transform tapCount = Label(top, "Tap Count Label").transform;
            // The HUD text is a child of the tap count label, not of the top container.
            Node("HUD", tapCount).AddComponent<HUDText>();
            Button<UIPlayPauseBtn>(top, "Pause Btn", "pause");
            Button<UIPlayTutoShortBtn>(top, "Tutorial Short Btn", "question");
            Label(top, "Score Label");

            Transform predict = Widget(play, "Predict Info Container").transform;
            predict.gameObject.AddComponent<UIPlayPredictInfoContainer>();
            Sprite(predict, "Background", "button");
            Label(predict, "Desc");

            // Two levels below the UI camera, which it takes from its grandparent.
            Node("Special Obj Info Container", play).AddComponent<UIPlaySpecialObjInfoContainer>();
        }

        static void BuildResult(Transform cam)
        {
            Transform result = Widget(cam, "Result Container").transform;
            result.gameObject.AddComponent<UIResultContainer>();

            // Unlike the disabled blockers, this background's full-screen collider is enabled from
            // the start, so it catches taps behind the result screen.
            Box(Sprite(result, "Background", "white"), new Vector3(ScreenWidth, ScreenHeight, 1f));

            // The result buttons take taps only once the result screen has faded in (UIResultContainer).
            Transform continueBtn = Button<UIResultContinueBtn>(result, "Continue Btn", "button").transform;
            continueBtn.GetComponent<Collider>().enabled = false;
            Sprite(continueBtn, "Icon", "life");
            Label(continueBtn, "Life Count Label");
            Label(continueBtn, "Title Label");

            Transform quitBtn = Button<UIResultQuitBtn>(result, "Give Up Btn", "button").transform;
            quitBtn.GetComponent<Collider>().enabled = false;
            Label(quitBtn, "Score Title Label");
            Label(quitBtn, "Score Number Label");
            Label(quitBtn, "Title Label");
        }

        static void BuildPanels(Transform cam)
        {
            Transform wave = Widget(cam, "Wave Info Container").transform;
            wave.gameObject.AddComponent<UIWaveInfoContainer>();
            Label(wave, "Wave Title Label");
            Label(wave, "Wave Index Label");

            // Gate buttons are added at runtime; the tutorial's fail button sits on top of them.
            GameObject doors = Node("Behind3D Tap Door Panel", cam);
            doors.AddComponent<UIPanel>();
            doors.AddComponent<Behind3DTapDoorPanel>();
            GameObject tutoFail = Widget(doors.transform, "Tutorial Tap Fail Btn");
            tutoFail.GetComponent<UIWidget>().depth = 1;
            // 576 units is four fifths of the 720-wide screen. The button starts disabled and its
            // depth of 1 places it above depth-0 widgets.
            Box(tutoFail, new Vector3(576f, ScreenHeight, 1f), false);
            // The tutorial fail button carries its own 0.6-second clip.
            tutoFail.AddComponent<Behind3DTutorialTapFailBtn>().tapFailAudioClip = AudioClip.Create("Tutorial Tap Fail", 0.6f);

            GameObject homeTap = Widget(cam, "Behind3D Home Tap Checker");
            // The home tap checker covers the whole screen and starts disabled.
            Box(homeTap, new Vector3(ScreenWidth, ScreenHeight, 1f), false);
            homeTap.AddComponent<Behind3DHomeTapChecker>();

            BuildGradePanel(cam);
            BuildCreditPanel(cam);

            GameObject lvUp = Node("Grade Lv Up Panel", cam);
            lvUp.AddComponent<UIPanel>();
            lvUp.AddComponent<UIGradeLvUpPanel>();
            Sprite(lvUp.transform, "Background", "white");
            // This tree is laid out like the reward prefab's celebration box. Its close button
            // holds a child label.
            Transform box = Sprite(lvUp.transform, "Celebration Box", "button").transform;
            Label(box, "Title Label");
            Sprite(box, "Icon Halo", "halo");
            Sprite(box, "Grade Icon", "grade_bronze_1");
            Label(Button<UIGradeLvUpCloseBtn>(box, "Close Btn", "button").transform, "Label");

            GameObject resume = Node("Resume Panel", cam);
            // The resume panel has no UIPanel, only its script, and a disabled full-screen blocker
            // as a child.
            resume.AddComponent<UIResumePanel>();
            Box(Widget(resume.transform, "Tap Blocker"), new Vector3(ScreenWidth, ScreenHeight, 1f), false);

            GameObject notification = Widget(cam, "Notification Container");
            notification.AddComponent<UINotificationContainer>();
            Sprite(notification.transform, "Background", "button");
            Label(notification.transform, "Label");

            // The pause, short tutorial, exit and alert panels all come from Panel, so each has a
            // tap-blocking background.
            GameObject pause = Panel<UIPausePanel>(cam, "Pause Panel");
            Label(pause.transform, "Title Label");
            Label(Button<UIPauseResumeBtn>(pause.transform, "Resume Btn", "button").transform, "Label");

            GameObject tutoShort = Panel<UITutoShortPanel>(cam, "Tuto Short Panel");
            Button<UITutoShortCloseBtn>(tutoShort.transform, "Close Btn", "close");
            Label(tutoShort.transform, "Title Label");
            Label(tutoShort.transform, "Desc Label");

            GameObject exit = Panel<DMUIExitPanel>(cam, "Exit Panel");
            Label(exit.transform, "Question Label");
            Label(Button<DMUIExitBtn>(exit.transform, "Exit Btn", "button").transform, "Label");
            Label(Button<DMUIExitCancelBtn>(exit.transform, "Cancel Btn", "button").transform, "Label");

            // The alert is the topmost panel.
            GameObject alert = Panel<UIAlertPanel>(cam, "Alert Panel");
            Transform alertBox = Sprite(alert.transform, "Box", "button").transform;
            Label(alertBox, "Title Label");
            Label(alertBox, "Desc Label");
            Label(Button<UIAlertOkBtn>(alertBox, "Ok Btn", "button").transform, "Label");
        }

        // A full-screen panel whose background blocks the taps behind it.
        static GameObject Panel<T>(Transform parent, string name) where T : Component
        {
            GameObject go = Node(name, parent);
            go.AddComponent<UIPanel>();
            go.AddComponent<T>();
            Box(Sprite(go.transform, "Background", "white"), new Vector3(ScreenWidth, ScreenHeight, 1f));
            return go;
        }

        static void BuildGradePanel(Transform cam)
        {
            GameObject panel = Node("Grade Panel", cam);
            panel.AddComponent<UIPanel>();
            panel.AddComponent<UIGradePanel>();
            Transform t = panel.transform;
            Sprite(t, "Background", "button");
            Button<UIGradeCloseBtn>(t, "Close Btn", "close");
            Button<UIGradeIconBtn>(t, "Icon Btn", "grade_bronze_1");
            Label(t, "Curr Exp");
            Label(t, "Lack Exp");
            foreach (string tab in new[] { "Tab Home Btn", "Tab Play Btn", "Tab Game Btn" })
            {
                // All three tabs share the UIGradeTabBtn type and differ only in name. Each has
                // its own notice sprite and label.
                Transform tabBtn = Button<UIGradeTabBtn>(t, tab, "button").transform;
                Sprite(tabBtn, "Reward Notice", "notice");
                Label(tabBtn, "Label");
            }
            Sprite(t, "Scroll Drag Bg", "white");
            // The scroll panel has its own UIPanel and a UIScrollView, as a child of the grade
            // panel.
            GameObject scroll = Node("Scroll Panel", t);
            scroll.AddComponent<UIPanel>();
            scroll.AddComponent<UIScrollView>();
            scroll.AddComponent<UIGradeScrollPanel>();
        }

        static void BuildCreditPanel(Transform cam)
        {
            GameObject panel = Node("Credit Panel", cam);
            panel.AddComponent<UIPanel>();
            panel.AddComponent<UICreditPanel>();
            Transform t = panel.transform;
            Sprite(t, "Background", "white");
            Button<UICreditCloseBtn>(t, "Close Btn", "close");
            Label(t, "Title Label");
            // The two link buttons are labels with the 64 x 64 collider that LabelButton gives.
            LabelButton<UIDMONGSUrlBtn>(t, "ZALNOVEX Url Btn");
            LabelButton<UIDMONGSFacebookPageBtn>(t, "ZALNOVEX FB Page Btn");
            Sprite(t, "Line", "white");
            // Here the drag background is a bare widget, not a white sprite as in the grade panel.
            Widget(t, "Scroll Drag Bg");
            GameObject scroll = Node("Scroll Panel", t);
            scroll.AddComponent<UIPanel>();
            scroll.AddComponent<UICreditScrollPanel>();
            foreach (string name in new[] { "LantaVel Label", "SYRILIO Label", "Art Label", "Cyvolin Label", "Music Label", "Music Name Label" })
            {
                // These six labels sit inside the credit scroll panel, followed by two more label
                // buttons.
                Label(scroll.transform, name);
            }
            LabelButton<UIIncompetechUrlBtn>(scroll.transform, "incompetech Url Btn");
            LabelButton<UICreditMusicLicenseBtn>(scroll.transform, "Licensed Url Btn");
        }
        #endregion
    }
}
