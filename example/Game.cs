/*
 * Registers the scenes in build order and starts the host, then turns text lines into simulated
 * input. Each line is split into words and dispatched on its first word to drive touches, key
 * presses, frame steps and direct calls on UI event triggers. Objects are found by name among
 * active objects only, through a depth-first walk from the scene roots. A press is kept in a
 * static field until a later release ends it, so press, drag and release must come in that order.
 * Look prints the active scene, the menu's current node and one line per visible item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RENLEZA.Game.Destroy;
using RENLEZA.UI;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The build list, and the typed commands that stand for the screen and the player's fingers:
    /// wait, click, press, drag, release, tap, key, slide, center and look.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Two touch ids keep a held stick touch apart from taps and clicks, so a tap can happen
        /// while the stick is still held.
        /// </summary>
        const int StickFinger = 0;
        const int TapFinger = 1;
        /// <summary>
        /// Set by press and cleared by release; drag moves the finger but leaves this field alone.
        /// </summary>
        static UIEventTrigger pressed;

        public static void Start()
        {
            // Registration order fixes the build indices: Boot 0, Menu 1, Shop 2, then the levels
            // from 3.
            Host.AddScene("Boot", BootScene.Build);
            Host.AddScene("Menu", MenuScene.Build);
            Host.AddScene("Shop", ShopScene.Build);
            for (int level = 1; level <= LevelScene.Count; level++)
            {
                // built is a fresh copy each pass, so each lambda captures its own level number
                // rather than the one shared loop variable, which would read Count + 1 once the
                // loop ended.
                int built = level;
                Host.AddScene("Level" + built, () => LevelScene.Build(built));
            }
            Host.Start();
            Host.Run(1);
        }

        public static void Command(string line)
        {
            // RemoveEmptyEntries lets repeated spaces through; an empty line or one starting with
            // # does nothing.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                return;
            // Any exception, such as a missing argument, a bad number or an unknown key name, is
            // printed and does not stop later commands.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Host.Print("[error] " + e.GetType().Name + ": " + e.Message);
            }
        }

        static void Run(string[] w)
        {
            switch (w[0])
            {
                case "wait":
                    Host.Run(Number(w[1]));
                    break;
                case "click":
                    // An unknown name is already reported by Trigger, so the click sends no touch
                    // at all.
                    var trigger = Trigger(w[1]);
                    if (trigger == null)
                        return;
                    // Point reads from word 2, so "click Play 100 200" or "click Play @Tank" sets
                    // where the finger lands.
                    Host.TouchDown(TapFinger, Point(w, 2));
                    Host.Frame();
                    // The handlers are called directly: OnPress(true) after the down frame, then
                    // OnPress(false) and OnClick after the up frame.
                    trigger.OnPress(true);
                    Host.TouchUp(TapFinger);
                    Host.Frame();
                    trigger.OnPress(false);
                    trigger.OnClick();
                    break;
                case "press":
                    // An unknown name leaves pressed null and sends no touch, so a following
                    // release only lifts a finger that was never down.
                    pressed = Trigger(w[1]);
                    if (pressed == null)
                        return;
                    Host.TouchDown(StickFinger, Point(w, 2));
                    Host.Frame();
                    pressed.OnPress(true);
                    break;
                case "drag":
                    Host.TouchMove(StickFinger, Point(w, 1));
                    Host.Frame();
                    break;
                case "release":
                    Host.TouchUp(StickFinger);
                    Host.Frame();
                    // Unity's bool conversion also treats a destroyed trigger as false, so a
                    // release after the pressed object is gone skips OnPress.
                    if (pressed)
                        pressed.OnPress(false);
                    pressed = null;
                    break;
                case "tap":
                    Host.TouchDown(TapFinger, Point(w, 1));
                    Host.Frame();
                    Host.TouchUp(TapFinger);
                    Host.Frame();
                    break;
                case "key":
                    // Enum.Parse here is case sensitive and throws on an unknown name, which
                    // Command prints as an error.
                    Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                    Host.Frame();
                    break;
                case "slide":
                    var slider = Find(w[1])?.GetComponent<UISlider>();
                    if (slider == null)
                        Missing(w[1]);
                    else
                        slider.value = Number(w[2]);
                    // The frame runs whether or not the slider was found.
                    Host.Frame();
                    break;
                case "center":
                    var item = Find(w[1]);
                    // The carousel is looked up upward from the item, so the item must sit under a
                    // UICenterOnChild; a missing item also makes carousel null through ?.
                    var carousel = item?.GetComponentInParent<UICenterOnChild>();
                    if (carousel == null)
                        Missing(w[1]);
                    else
                        carousel.CenterOn(item.transform);
                    Host.Frame();
                    break;
                case "look":
                    Look();
                    break;
                default:
                    Host.Print("[error] unknown command " + w[0]);
                    break;
            }
        }

        static float Number(string s)
        {
            // Invariant culture parses "0.5" the same way on systems that write decimals with a
            // comma.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static void Missing(string name)
        {
            Host.Print("[error] nothing active is named " + name);
        }

        static UIEventTrigger Trigger(string name)
        {
            // GetComponentInChildren checks the named object first, then its children, so a
            // button's own trigger wins.
            var trigger = Find(name)?.GetComponentInChildren<UIEventTrigger>();
            if (trigger == null)
                Missing(name);
            return trigger;
        }

        /// <summary>X Y, or @OBJ where the first camera shows OBJ, else mid-screen.</summary>
        static Vector2 Point(string[] w, int at)
        {
            // With words [tap, 100, 200] and at 1 this gives (100, 200); [tap, @Tank] projects
            // Tank's position through the first camera; [tap] alone, or an unknown object, falls
            // back to the screen centre, using integer halves of width and height.
            if (w.Length > at && w[at].StartsWith("@"))
            {
                var target = Find(w[at].Substring(1));
                if (target == null)
                    Missing(w[at].Substring(1));
                else
                    return Camera.allCameras[0].WorldToScreenPoint(target.transform.position);
            }
            else if (w.Length > at + 1)
                return new Vector2(Number(w[at]), Number(w[at + 1]));
            return new Vector2(Screen.width / 2, Screen.height / 2);
        }

        static IEnumerable<GameObject> Live()
        {
            // Roots are reversed before pushing so the first root pops first, and children are
            // pushed last to first so they pop in order; the walk is depth-first in hierarchy
            // order.
            var stack = new Stack<Transform>(Host.Roots().Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                // An inactive object is skipped together with its whole subtree.
                if (!t.gameObject.activeInHierarchy)
                    continue;
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--)
                    stack.Push(t.GetChild(i));
            }
        }

        /// <summary>The first active object of that name (a copy's "(Clone)" may be left out).</summary>
        public static GameObject Find(string name)
        {
            // The exact name is tried across the whole walk first, and only if nothing matches is
            // name + "(Clone)" tried, so "EnemyTank3" finds a copy made from that prefab.
            return Live().FirstOrDefault(go => go.name == name) ?? Live().FirstOrDefault(go => go.name == name + "(Clone)");
        }

        static string F(float v)
        {
            // One decimal in invariant culture: 2.46 prints as 2.5.
            return v.ToString("0.0", CultureInfo.InvariantCulture);
        }

        static void Look()
        {
            Host.Print("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // The node line is printed only when a menu instance exists and has a current node.
            if (Menu.instance && Menu.instance.currentNode)
                Host.Print("node " + Menu.instance.currentNode.name);
            foreach (var go in Live())
            {
                var d = go.GetComponent<Destroyable>();
                var p = go.transform.position;
                // Each object prints at most one line, from the first match in this order: label,
                // text mesh, sprite, destroyable with position and hp in "0.##" form, then any
                // enabled renderer; anything else prints nothing.
                if (go.GetComponent<UILabel>() is UILabel label)
                    Host.Print("label " + go.name + ": " + label.text);
                else if (go.GetComponent<TextMesh>() is TextMesh mesh)
                    Host.Print("label " + go.name + ": " + mesh.text);
                else if (go.GetComponent<UISprite>() is UISprite sprite)
                    Host.Print("sprite " + go.name + ": " + sprite.spriteName);
                else if (d != null)
                    Host.Print("object " + go.name + " at (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ") hp "
                        + d.HpCurrent.ToString("0.##", CultureInfo.InvariantCulture) + "/" + d.HpMax.ToString("0.##", CultureInfo.InvariantCulture));
                else if (go.GetComponents<Renderer>().Any(r => r.enabled))
                    Host.Print("shown " + go.name);
            }
        }
    }
}
