// Part of the Unity engine stand-in: pointer input (Input), fed by EngineDriver.MouseDown/MouseUp/MouseMove; on the phone a pressed pointer is also the first touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static partial class Input
    {
        internal static Vector3 s_mousePosition;
        internal static bool s_held;
        internal static int s_downFrame = -1, s_upFrame = -1;

        public static Vector3 mousePosition => s_mousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_downFrame == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_upFrame == Time.frameCount;

        // the pressed pointer is one touch, still reported in the frame it is lifted
        public static int touchCount => s_held || s_upFrame == Time.frameCount ? 1 : 0;
        public static Touch GetTouch(int index) => index < touchCount ? new Touch { position = s_mousePosition } : throw new ArgumentException("Index out of bounds.");
    }

    public static partial class EngineDriver
    {
        enum PointerKind { Down, Up, Move }
        static readonly List<KeyValuePair<PointerKind, Vector3>> s_pointer = new List<KeyValuePair<PointerKind, Vector3>>();

        // Presses the (left) mouse button at a screen point on the next Step; sends OnMouseDown to the topmost collider there.
        public static void MouseDown(Vector3 screenPos) => s_pointer.Add(new KeyValuePair<PointerKind, Vector3>(PointerKind.Down, screenPos));
        // Releases the button at a screen point on the next Step (after a pending press, on the frame after it).
        public static void MouseUp(Vector3 screenPos) => s_pointer.Add(new KeyValuePair<PointerKind, Vector3>(PointerKind.Up, screenPos));
        // Moves the pointer on the next Step.
        public static void MouseMove(Vector3 screenPos) => s_pointer.Add(new KeyValuePair<PointerKind, Vector3>(PointerKind.Move, screenPos));

        static partial void ResetInput()
        {
            s_pointer.Clear();
            Input.s_mousePosition = Vector3.zero;
            Input.s_held = false;
            Input.s_downFrame = Input.s_upFrame = -1;
        }

        // applies queued pointer events: moves freely, at most one press or release per frame
        static partial void StepInput()
        {
            while (s_pointer.Count > 0)
            {
                KeyValuePair<PointerKind, Vector3> e = s_pointer[0];
                if (e.Key != PointerKind.Move && (Input.s_downFrame == Time.frameCount || Input.s_upFrame == Time.frameCount)) break;
                s_pointer.RemoveAt(0);
                Input.s_mousePosition = e.Value;
                if (e.Key == PointerKind.Down)
                {
                    Input.s_held = true;
                    Input.s_downFrame = Time.frameCount;
                    SendMouseDown(e.Value);
                }
                else if (e.Key == PointerKind.Up)
                {
                    Input.s_held = false;
                    Input.s_upFrame = Time.frameCount;
                }
            }
        }

        static void SendMouseDown(Vector3 screenPos)
        {
            Camera cam = Camera.main;
            GameObject target = null;
            Collider2D[] hits = Physics2D.OverlapPointAll(cam.ScreenToWorldPoint(screenPos));
            if (hits.Length > 0) target = hits[0].gameObject;
            else if (Physics.Raycast(cam.ScreenPointToRay(screenPos), out RaycastHit hit, cam.farClipPlane)) target = hit.collider.gameObject;
            if (target != null) target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        }
    }
}
