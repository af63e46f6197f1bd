/*
 * Helpers that stand in for scene and asset files: they make named game objects under a parent at
 * a local position, attach components, fill their fields and return the new component so callers
 * can keep setting it. The UI helpers build labels, sprites and buttons on top of Obj and Sprite,
 * and the menu helpers attach node events to a MenuNode's own game object. The asset helpers make
 * placeholder clips, textures and materials by name; only materials are cached, so each name
 * yields one shared instance.
 */
using RENLEZA.UI;
using RENLEZA.UI.Nodes;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// What a scene file would hold, made in code: objects, UI widgets, menu nodes, and blank
    /// placeholder art and sounds.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// The parent is set before the position, so x, y and z are local to the parent, or world
        /// coordinates when parent is null.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static T Add<T>(this GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Returns the same object so a caller can hide it in the same expression that made it.
        /// </summary>
        public static GameObject Hidden(this GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        public static UILabel Label(string name, Transform parent, string text = "")
        {
            var label = Obj(name, parent).Add<UILabel>();
            label.text = text;
            return label;
        }

        public static UISprite Sprite(string name, Transform parent, string spriteName)
        {
            var sprite = Obj(name, parent).Add<UISprite>();
            sprite.spriteName = spriteName;
            return sprite;
        }

        /// <summary>A clickable widget with a Button of the game; animated ones press with a short scale tween.</summary>
        public static T Button<T>(string name, Transform parent) where T : Button
        {
            // Every button is a sprite named "button" with a UIEventTrigger on the same object,
            // which is what Game.Trigger looks for by name.
            var go = Sprite(name, parent, "button").gameObject;
            go.Add<UIEventTrigger>();
            // The check is made on the type because the button component does not exist yet; the
            // scale tween is added first and left disabled, pressing to 90% size over 0.06
            // seconds.
            if (typeof(AnimatedButton).IsAssignableFrom(typeof(T)))
            {
                var tween = go.Add<TweenScale>();
                tween.from = Vector3.one;
                tween.to = Vector3.one * 0.9f;
                tween.duration = 0.06f;
                tween.enabled = false;
            }
            var button = go.Add<T>();
            // Animated buttons get normal and pressed placeholder textures; other Button types are
            // returned with only the sprite and the trigger.
            if (button is AnimatedButton animated)
            {
                animated.normal = Tex("button");
                animated.pressed = Tex("button_pressed");
            }
            return button;
        }

        public static MoveToButton MoveTo(string name, Transform parent, MenuNode next)
        {
            var button = Button<MoveToButton>(name, parent);
            // The target node is stored on the button itself, so a node can be referred to before
            // its own events are added.
            button.nextNode = next;
            return button;
        }

        public static MenuNode Node(string name, Transform parent, MenuNode back = null)
        {
            var node = Obj(name, parent).Add<MenuNode>();
            // childNodes starts as an empty array, not null; back may stay null for nodes with no
            // way back.
            node.childNodes = new MenuNode[0];
            node.backNode = back;
            return node;
        }

        public static T Event<T>(this MenuNode node) where T : NodeEvents
        {
            // Node events are plain components on the node's game object, so one node can carry
            // several, as the level's win and video nodes do.
            return node.gameObject.Add<T>();
        }

        /// <summary>The node shows its content while active and hides it when it goes.</summary>
        public static ToggleContent Shows(this MenuNode node, params GameObject[] content)
        {
            var toggle = node.Event<ToggleContent>();
            toggle.Content = content;
            toggle.OnActive = ToggleAction.Enable;
            toggle.OnInactive = ToggleAction.Disable;
            // Content is deactivated at build time, so it starts hidden until the node becomes
            // active.
            foreach (var go in content)
                go.SetActive(false);
            return toggle;
        }

        public static T MovesTo<T>(this MenuNode node, MenuNode next) where T : NEMoveTo
        {
            var move = node.Event<T>();
            move.nextNode = next;
            return move;
        }

        public static NELoading Loading(this MenuNode node, NELoading.Action action, MenuNode next)
        {
            var loading = node.Event<NELoading>();
            loading.action = action;
            loading.nextNode = next;
            return loading;
        }

        /// <summary>The loading curtain: two halves that meet in the middle when closed (tween factor 0).</summary>
        public static UILoading Curtain(Transform parent)
        {
            // The two halves share the curtain sprite and differ only in the sign of their open x:
            // the left half goes to -700, the right to +700, each over 0.3 seconds, with both
            // tweens starting disabled.
            var loading = Obj("Loading", parent).Add<UILoading>();
            loading.tweenLeft = Half("CurtainLeft", loading.transform, -700);
            loading.tweenRight = Half("CurtainRight", loading.transform, 700);
            return loading;
        }

        static TweenPosition Half(string name, Transform parent, float open)
        {
            var tween = Sprite(name, parent, "curtain").gameObject.Add<TweenPosition>();
            tween.to = new Vector3(open, 0, 0);
            tween.duration = 0.3f;
            tween.enabled = false;
            return tween;
        }

        public static GameObject Cube(string name, Transform parent, Vector3 position, Vector3 size)
        {
            // CreatePrimitive gives the cube a mesh renderer and a box collider; callers that want
            // no collider destroy it themselves, as Model and LevelScene's Area and Drop do.
            var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.name = name;
            go.transform.parent = parent;
            go.transform.localPosition = position;
            go.transform.localScale = size;
            // All cubes start on the one cached grey material; callers that recolour one assign a
            // new sharedMaterial rather than editing this one.
            go.GetComponent<Renderer>().sharedMaterial = Mat("grey");
            return go;
        }

        /// <summary>A blank model: a box the size of a tank under a prefab root.</summary>
        public static GameObject Model(string name, string material)
        {
            // The collider is removed from the prefab root's first child, which is the body cube
            // when the root starts with no children.
            var model = Host.Prefab(name);
            // The body sits 0.5 up so a unit cube rests on y = 0, and its grey material is swapped
            // for the named one.
            Cube(name + "Body", model.transform, new Vector3(0, 0.5f, 0), Vector3.one).GetComponent<Renderer>().sharedMaterial = Mat(material);
            Object.DestroyImmediate(model.transform.GetChild(0).GetComponent<Collider>());
            return model;
        }

        public static AudioClip Clip(string name, float length = 0.5f)
        {
            // Length defaults to half a second; the music clips in BootScene pass 120.
            return new AudioClip(name, length);
        }

        /// <summary>One shared material a name, as a project's material assets are.</summary>
        public static Material Mat(string name)
        {
            // The first call for a name creates and stores the material, and later calls return
            // that same instance, so every cube asking for "grey" shares one material.
            if (!materials.TryGetValue(name, out var material))
                materials[name] = material = new Material(name);
            return material;
        }

        /// <summary>
        /// Static and never cleared, so cached materials outlive every scene build in the run.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, Material> materials = new System.Collections.Generic.Dictionary<string, Material>();

        public static Texture Tex(string name)
        {
            // Unlike Mat, each call makes a new texture, even for a name seen before.
            return new Texture(name);
        }
    }
}
