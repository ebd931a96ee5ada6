/*
 * Wraps a horizontal or vertical layout group picked by a fixed orientation. Start and end padding
 * map to left/right or top/bottom along the main axis. AddToParent must run before any spacing or
 * padding property is used, because each one goes through the group it creates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.TableView
{
	public class TableViewLayout
	{
		/// <summary>
		/// This stays null until AddToParent assigns it.
		/// </summary>
		private HorizontalOrVerticalLayoutGroup layout;

		public TableViewLayout(TableViewLayoutOrientation orientation)
		{
			this.Orientation = orientation;
		}

		public float Spacing {
			get {return layout.spacing;}
			set {layout.spacing = value;}
		}

		public RectOffset Padding {
			get {return layout.padding;}
			set {layout.padding = value;}
		}

		/// <summary>
		/// This is the padding before the first child. RectOffset is a class, so the group's own
		/// padding object is edited in place.
		/// </summary>
		public int StartPadding {
			get {
				if (this.Orientation == TableViewLayoutOrientation.Horizontal) {
					return layout.padding.left;
				}
				return layout.padding.top;
			}
			set {
				if (this.Orientation == TableViewLayoutOrientation.Horizontal) {
					layout.padding.left = value;
				} else {
					layout.padding.top = value;
				}
			}
		}

		public int EndPadding {
			get {
				if (this.Orientation == TableViewLayoutOrientation.Horizontal) {
					return layout.padding.right;
				}
				return layout.padding.bottom;
			}
			set {
				if (this.Orientation == TableViewLayoutOrientation.Horizontal) {
					layout.padding.right = value;

				} else {
					layout.padding.bottom = value;
				}
			}
		}

		public TableViewLayoutOrientation Orientation { get; private set; }

		public void AddToParent(GameObject gameObject)
		{
			if (this.Orientation == TableViewLayoutOrientation.Horizontal)
			{
				// Extra height goes to children but extra width does not, so cells line up from
				// the left.
				this.layout = gameObject.AddComponent<HorizontalLayoutGroup>();
                this.layout.childAlignment = TextAnchor.MiddleLeft;
				this.layout.childForceExpandHeight = true;
                this.layout.childForceExpandWidth = false;
            }
            else
			{
				// Extra width goes to children but extra height does not, so cells stack from the
				// top.
				this.layout = gameObject.AddComponent<VerticalLayoutGroup>();
                this.layout.childAlignment = TextAnchor.UpperCenter;
				this.layout.childForceExpandHeight = false;
                this.layout.childForceExpandWidth = true;
			}
		}
	}
}
