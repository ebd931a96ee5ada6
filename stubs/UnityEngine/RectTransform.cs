// Part of the Unity engine stand-in: UI placement (RectTransform), anchored inside the parent's rectangle.
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_anchoredPosition;
        Vector2 m_sizeDelta = new Vector2(100f, 100f);

        public RectTransform() { }

        public Vector2 anchorMin { get => m_anchorMin; set => m_anchorMin = value; }
        public Vector2 anchorMax { get => m_anchorMax; set => m_anchorMax = value; }
        public Vector2 pivot { get => m_pivot; set => m_pivot = value; }
        public Vector2 anchoredPosition { get => m_anchoredPosition; set => m_anchoredPosition = value; }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }

        // size of the parent's rectangle (a root rectangle is as big as its sizeDelta)
        Vector2 ParentSize()
        {
            if (m_parent is RectTransform p) return p.rect.size;
            return Vector2.zero;
        }
        Rect ParentRect() => m_parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

        public Rect rect
        {
            get
            {
                Vector2 size = m_parent is RectTransform ? Vector2.Scale(ParentSize(), m_anchorMax - m_anchorMin) + m_sizeDelta : m_sizeDelta;
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }

        // the point in the parent's space that anchoredPosition is measured from
        Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            Vector2 a = new Vector2(Mathf.LerpUnclamped(m_anchorMin.x, m_anchorMax.x, m_pivot.x), Mathf.LerpUnclamped(m_anchorMin.y, m_anchorMax.y, m_pivot.y));
            return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
        }

        public override Vector3 localPosition
        {
            get { Vector2 p = AnchorReference() + m_anchoredPosition; return new Vector3(p.x, p.y, m_localPosition.z); }
            set { m_anchoredPosition = (Vector2)value - AnchorReference(); m_localPosition = value; }
        }

        public Vector2 offsetMin
        {
            get => m_anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot);
            set
            {
                Vector2 d = value - offsetMin;
                m_sizeDelta -= d;
                m_anchoredPosition += Vector2.Scale(d, Vector2.one - m_pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => m_anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot);
            set
            {
                Vector2 d = value - offsetMax;
                m_sizeDelta += d;
                m_anchoredPosition += Vector2.Scale(d, m_pivot);
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int i = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float a = end ? 1f : 0f;
            Vector2 min = m_anchorMin, max = m_anchorMax, sd = m_sizeDelta, ap = m_anchoredPosition;
            min[i] = a; max[i] = a;
            sd[i] = size;
            ap[i] = end ? -inset - size * (1f - m_pivot[i]) : inset + size * m_pivot[i];
            m_anchorMin = min; m_anchorMax = max; m_sizeDelta = sd; m_anchoredPosition = ap;
        }
    }
}
