/*
 * Creates an inactive child RectTransform under the given parent, so anything reparented into it
 * is hidden but still kept in the hierarchy.
 */
using UnityEngine;
using Vectrosity;

namespace Assets.Scripts.TableView
{
    public class ReusableContainer
    {
        public readonly RectTransform Container;

        private static string reusableContainerIdentifier = "Reusable Cells Container";

        public ReusableContainer(RectTransform transform)
        {
            Container = new GameObject(reusableContainerIdentifier, typeof(RectTransform)).GetComponent<RectTransform>();
            Container.SetParent(transform, false);
            Container.gameObject.SetActive(false);
        }
    }
}
