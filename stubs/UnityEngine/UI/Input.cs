// Stand-in for UnityEngine input and screen mapping (Input, Camera, RectTransformUtility, GUILayout) and the host's pointer.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>The pointer as the host's Pointer sets it: a position and the frame of the last press.</summary>
    public static class Input
    {
        static int s_DownFrame = -10;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>True in the frame of the press (the host presses between frames, so also the frame after).</summary>
        public static bool GetMouseButtonDown(int button)
        {
            int frames = Time.frameCount - s_DownFrame;
            return button == 0 && (frames == 0 || frames == 1);
        }

        internal static void Press(Vector2 position)
        {
            mousePosition = position;
            s_DownFrame = Time.frameCount;
        }

        /// <summary>Forgets the press (for the host's scene reset, as frame numbers restart).</summary>
        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            s_DownFrame = -10;
        }
    }

    /// <summary>A camera over a screen-space overlay canvas: world point = screen point - half the screen.</summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_Enabled = new List<Camera>();

        /// <summary>The first enabled camera; the scene's default one is made when there is none.</summary>
        public static Camera main
        {
            get
            {
                if (s_Enabled.Count == 0)
                    new GameObject("Main Camera").AddComponent<Camera>();
                return s_Enabled.Count > 0 ? s_Enabled[0] : null;
            }
        }

        void OnEnable() { s_Enabled.Add(this); }
        void OnDisable() { s_Enabled.Remove(this); }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return RectTransformUtility.ScreenToWorld(position) + new Vector3(0, 0, position.z);
        }
    }

    public static class RectTransformUtility
    {
        internal static Vector3 ScreenToWorld(Vector2 screenPoint)
        {
            return new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0);
        }

        internal static Vector2 WorldToScreen(Vector3 world)
        {
            return new Vector2(world.x + Screen.width / 2f, world.y + Screen.height / 2f);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(ScreenToWorld(screenPoint));
            return true;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Labels go to the host's list of the frame's GUI labels.</summary>
    public static class GUILayout
    {
        public static void BeginVertical() { }
        public static void EndVertical() { }
        public static void Label(string text, GUIStyle style = null) { UnityStandIn.Gui.Labels.Add(text); }
    }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>The GUI labels drawn in the last frame's OnGUI.</summary>
    public static class Gui
    {
        public static readonly List<string> Labels = new List<string>();
    }

    /// <summary>A touch on the screen as the event system delivers it to the objects under it.</summary>
    public static class Pointer
    {
        const int DragSteps = 4;

        /// <summary>Presses and releases on the object; false when it is inactive or takes no raycasts.</summary>
        public static bool Click(GameObject go)
        {
            if (!TakesRaycasts(go))
                return false;
            PointerEventData data = Press(go);
            Execute<IPointerUpHandler>(GetEventHandler<IPointerUpHandler>(go), h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(GetEventHandler<IPointerClickHandler>(go), h => h.OnPointerClick(data));
            Exit(go, data);
            return true;
        }

        /// <summary>Presses on the object, drags by delta in a few steps and releases.</summary>
        public static bool Drag(GameObject go, Vector2 delta)
        {
            if (!TakesRaycasts(go))
                return false;
            GameObject dragged = GetEventHandler<IDragHandler>(go);
            PointerEventData data = Press(go);
            Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
            for (int i = 0; i < DragSteps; i++)
            {
                data.position += delta / DragSteps;
                Input.mousePosition = data.position;
                Execute<IDragHandler>(dragged, h => h.OnDrag(data));
            }
            Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            Execute<IPointerUpHandler>(GetEventHandler<IPointerUpHandler>(go), h => h.OnPointerUp(data));
            Exit(go, data);
            return true;
        }

        /// <summary>A touch that lifts leaves what it touched, as the input module does for touches.</summary>
        static void Exit(GameObject go, PointerEventData data)
        {
            Execute<IPointerExitHandler>(GetEventHandler<IPointerExitHandler>(go), h => h.OnPointerExit(data));
        }

        static bool TakesRaycasts(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            foreach (Graphic graphic in go.GetComponents<Graphic>())
                if (graphic.enabled && graphic.raycastTarget)
                    return true;
            return false;
        }

        static PointerEventData Press(GameObject go)
        {
            Vector2 position = RectTransformUtility.WorldToScreen(go.transform.position);
            Input.Press(position);
            PointerEventData data = new PointerEventData(EventSystem.current) { position = position, pointerEnter = go };
            Execute<IPointerEnterHandler>(GetEventHandler<IPointerEnterHandler>(go), h => h.OnPointerEnter(data));
            Execute<IPointerDownHandler>(GetEventHandler<IPointerDownHandler>(go), h => h.OnPointerDown(data));
            return data;
        }

        /// <summary>The object itself or its nearest ancestor with an active handler of T.</summary>
        static GameObject GetEventHandler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0)
                    return t.gameObject;
            return null;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> handlers = new List<T>();
            foreach (Component component in go.GetComponents<Component>())
                if (component is T handler && (!(component is Behaviour b) || b.enabled && b.gameObject.activeInHierarchy))
                    handlers.Add(handler);
            return handlers;
        }

        static void Execute<T>(GameObject go, Action<T> call)
        {
            if (go == null)
                return;
            foreach (T handler in Handlers<T>(go))
            {
                try { call(handler); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
