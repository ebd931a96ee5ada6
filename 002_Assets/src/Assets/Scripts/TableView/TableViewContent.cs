/*
 * Creates an active child RectTransform under a parent and anchors it by orientation: to the left
 * edge, stretching vertically, for Horizontal; to the top edge, stretching horizontally, for
 * anything else.
 */
using UnityEngine;
using UnityEngine.Events;
using Vectrosity;

namespace Assets.Scripts.TableView
{
    public class TableViewContent
    {
        private static string containerIdentifier = "Table View Content";

        public TableViewContent(RectTransform transform)
        {
            Container = new GameObject(TableViewContent.containerIdentifier, typeof(RectTransform)).GetComponent<RectTransform>();
            Container.SetParent(transform, false);
            Container.gameObject.SetActive(true);
            // Zero offsets make the rect fill the span between its anchors at creation.
            Container.offsetMin = Vector2.zero;
            Container.offsetMax = Vector2.zero;
        }

        public RectTransform Container { get; private set; }

        public void SetLayoutOrientation(TableViewLayoutOrientation layoutOrientation)
        {

            if (layoutOrientation == TableViewLayoutOrientation.Horizontal)
            {
                // A left pivot makes width changes extend rightward, while height follows the
                // parent.
                Container.anchorMin = new Vector2(0, 0);
                Container.anchorMax = new Vector2(0, 1);
                Container.pivot = new Vector2(0, 0.5f);
            }
            else
            {
                // A top pivot makes height changes extend downward from the parent's top edge.
                Container.anchorMin = new Vector2(0, 1);
                Container.anchorMax = new Vector2(1, 1);
                Container.pivot = new Vector2(0.5f, 1);
            }
        }
    }
}
