// Stand-in for the engine's event system: pointer events, the raycasters on cameras and the
// EventSystem that sends a touch to the first hit object's handlers (searched upwards through
// the parents, on enabled components only). The host's taps and drags arrive through Deliver.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public int pointerId;
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public bool dragging;
        public bool eligibleForClick;
        public int clickCount;
        public GameObject pointerPress;
        public GameObject pointerDrag;
        public RaycastResult pointerCurrentRaycast;
        public RaycastResult pointerPressRaycast;
        public Camera enterEventCamera { get { return pointerCurrentRaycast.module != null ? pointerCurrentRaycast.module.eventCamera : null; } }
        public Camera pressEventCamera { get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; } }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public int index;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> Active = new List<BaseRaycaster>();
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        protected override void OnEnable() { base.OnEnable(); Active.Add(this); }
        protected override void OnDisable() { Active.Remove(this); base.OnDisable(); }
    }

    public class PhysicsRaycaster : BaseRaycaster
    {
        public int eventMask = -1;
        protected PhysicsRaycaster() { }
        public override Camera eventCamera { get { return GetComponent<Camera>(); } }
        public int finalEventMask { get { return eventCamera != null ? eventCamera.cullingMask & eventMask : -1; } }

        /// <summary>
        /// Adds no hits, so a PhysicsRaycaster reports nothing here; the engine's casts a 3D
        /// physics ray from its camera and appends each collider hit.
        /// </summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }

    public class Physics2DRaycaster : PhysicsRaycaster
    {
        protected Physics2DRaycaster() { }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (eventCamera == null) return;
            var ray = eventCamera.ScreenPointToRay(eventData.position);
            foreach (var hit in Physics2D.GetRayIntersectionAll(ray, eventCamera.farClipPlane - eventCamera.nearClipPlane, finalEventMask))
                resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject, module = this, distance = hit.distance, index = resultAppendList.Count, worldPosition = hit.point });
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable() { base.OnEnable(); current = this; }
        protected override void OnDisable() { if (current == this) current = null; base.OnDisable(); }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> results)
        {
            results.Clear();
            foreach (var r in BaseRaycaster.Active.ToArray())
                if (r.isActiveAndEnabled) r.Raycast(eventData, results);
            // Orders only by camera depth, highest first, then by the order the raycasters added
            // hits; the engine's comparer also weighs sorting layer, sorting order and hit
            // distance.
            var ordered = results.Select((r, i) => new { r, i })
                .OrderByDescending(x => x.r.module != null && x.r.module.eventCamera != null ? x.r.module.eventCamera.depth : 0)
                .ThenBy(x => x.i).Select(x => x.r).ToList();
            results.Clear();
            results.AddRange(ordered);
        }

        private GameObject Hit(PointerEventData data)
        {
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            data.pointerCurrentRaycast = results.FirstOrDefault();
            return data.pointerCurrentRaycast.gameObject;
        }

        internal static GameObject HandlerOf<T>(GameObject go) where T : IEventSystemHandler
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
            return null;
        }

        private static IEnumerable<T> Handlers<T>(GameObject go)
        {
            return go.components.OfType<T>().Where(c => !(c is Behaviour) || ((Behaviour)(object)c).isActiveAndEnabled).ToArray();
        }

        private static GameObject Execute<T>(GameObject go, System.Action<T> call) where T : IEventSystemHandler
        {
            if (go == null) return null;
            foreach (var h in Handlers<T>(go))
            {
                try { call(h); }
                catch (System.Exception e) { World.Report(e); }
            }
            return go;
        }

        // One gesture: press at the first point (held while `held` runs, when given), move through the
        // others, release at the last; the host's step (a frame) runs after each move when given.
        internal void Deliver(IList<Vector2> screenPoints, System.Action afterMove = null, System.Action held = null)
        {
            var data = new PointerEventData { position = screenPoints[0], pressPosition = screenPoints[0], eligibleForClick = true };
            var over = Hit(data);
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            var press = Execute<IPointerDownHandler>(HandlerOf<IPointerDownHandler>(over), h => h.OnPointerDown(data));
            data.pointerPress = press ?? HandlerOf<IPointerClickHandler>(over);
            data.pointerDrag = HandlerOf<IDragHandler>(over);
            if (held != null) held();
            for (int i = 1; i < screenPoints.Count; i++)
            {
                data.delta = screenPoints[i] - data.position;
                data.position = screenPoints[i];
                over = Hit(data);
                if (data.pointerDrag == null) continue;
                // Dragging begins on the first move of any length here; the engine waits until the
                // pointer passes the event system's drag threshold.
                if (!data.dragging)
                {
                    data.dragging = true;
                    Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                    if (data.pointerPress != data.pointerDrag)
                    {
                        Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                        data.eligibleForClick = false;
                        data.pointerPress = null;
                    }
                }
                Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
                if (afterMove != null) afterMove();
            }
            data.delta = Vector2.zero;
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            if (data.pointerPress != null && data.eligibleForClick && data.pointerPress == HandlerOf<IPointerClickHandler>(over))
            {
                data.clickCount = 1;
                Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
            }
            // No drop event is sent here, unlike the engine, which calls IDropHandler on the
            // object under the pointer before end drag.
            if (data.pointerDrag != null && data.dragging)
                Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
        }
    }
}

namespace UnityEngine.UI
{
    // Lays the active children out in a grid of cells, row by row from the top left: when a rebuild
    // is asked, and after each frame's updates, as the engine rebuilds a layout whose children changed.
    public class GridLayoutGroup : UnityEngine.EventSystems.UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public int constraintCount = 1;

        internal void Arrange()
        {
            int i = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                // Here constraintCount is always the column count, and children are moved but not
                // resized, with no padding, alignment or start corner; the engine's grid honours
                // those and sizes each child to cellSize.
                int column = i % System.Math.Max(1, constraintCount), row = i / System.Math.Max(1, constraintCount);
                child.localPosition = new Vector3(column * (cellSize.x + spacing.x), -row * (cellSize.y + spacing.y), 0);
                i++;
            }
        }

        private void LateUpdate() { Arrange(); }
    }

    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            var grid = rect != null ? rect.GetComponent<GridLayoutGroup>() : null;
            // Arranges at once, and only a grid on this very rect; the engine queues the rebuild
            // for the next canvas update.
            if (grid != null) grid.Arrange();
        }
    }
}
