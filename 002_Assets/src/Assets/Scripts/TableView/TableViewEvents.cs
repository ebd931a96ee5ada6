/*
 * These serializable UnityEvent<int> subclasses let Unity serialize cell selection and highlight
 * events and show them in the Inspector.
 */
using System;
using UnityEngine.Events;

namespace Assets.Scripts.TableView
{
    [Serializable()]
    public class TableViewCellDidSelectEvent : UnityEvent<int>
    {
    }

    [Serializable()]
    public class TableViewCellDidHighlightEvent : UnityEvent<int>
    {
    }


}
