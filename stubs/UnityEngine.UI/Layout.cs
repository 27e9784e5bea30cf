// Stand-in for the uGUI layout system (UnityEngine.UI.LayoutGroup, HorizontalOrVerticalLayoutGroup, VerticalLayoutGroup,
// ILayoutElement, LayoutElement) and UnityEngine.RectOffset: children are stacked by their preferred sizes, with padding and spacing,
// top-left first; a child's local position is its top-left corner.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectOffset
    {
        public int left, right, top, bottom;
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }
}

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float preferredWidth { get; }
        float preferredHeight { get; }
    }

    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        /// <summary>
        /// Defaults to 0 here. Unity's LayoutElement defaults to -1, which leaves the value out of
        /// the layout.
        /// </summary>
        public float preferredWidth { get; set; }
        public float preferredHeight { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        public RectOffset padding { get; set; } = new RectOffset();
        protected List<Transform> rectChildren = new List<Transform>();
        readonly float[] preferred = new float[2];
        public float preferredWidth => preferred[0];
        public float preferredHeight => preferred[1];

        public virtual void CalculateLayoutInputHorizontal()
        {
            rectChildren = transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).ToList();
        }
        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        // A child's preferred size on an axis is the largest its layout elements give.
        protected static float ChildSize(Transform child, int axis) =>
            child.GetComponents<ILayoutElement>().Select(e => axis == 0 ? e.preferredWidth : e.preferredHeight).DefaultIfEmpty(0).Max();
        protected void SetLayoutInputForAxis(float size, int axis) => preferred[axis] = size;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        /// <summary>
        /// Only preferred sizes are computed here. Unity's layout groups also compute minimum and
        /// flexible sizes and apply child alignment and force-expand settings.
        /// </summary>
        protected void CalcAlongAxis(int axis, bool isVertical)
        {
            float pad = axis == 0 ? padding.horizontal : padding.vertical;
            bool along = isVertical == (axis == 1);
            float total = 0;
            foreach (Transform child in rectChildren)
                total = along ? total + ChildSize(child, axis) : Mathf.Max(total, ChildSize(child, axis));
            if (along && rectChildren.Count > 0) total += spacing * (rectChildren.Count - 1);
            SetLayoutInputForAxis(total + pad, axis);
        }

        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            bool along = isVertical == (axis == 1);
            float pos = axis == 0 ? padding.left : padding.top;
            foreach (Transform child in rectChildren)
            {
                Vector3 p = child.localPosition;
                if (axis == 0) p.x = pos; else p.y = -pos;
                child.localPosition = p;
                if (along) pos += ChildSize(child, axis) + spacing;
            }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); CalcAlongAxis(0, true); }
        public override void CalculateLayoutInputVertical() => CalcAlongAxis(1, true);
        public override void SetLayoutHorizontal() => SetChildrenAlongAxis(0, true);
        public override void SetLayoutVertical() => SetChildrenAlongAxis(1, true);
    }
}
