// Stand-in for SuperScrollView's LoopListView2 / LoopListViewItem2: nothing scrolls, so every item is
// shown. The list asks the game's callback for each index 0..count-1 and keeps the items under its
// ScrollRect's content in index order. NewListViewItem(name) reuses a free item made from that
// prefab or instantiates the prefab named so (from ItemPrefabList, else the object of that name
// anywhere under the list, which is then hidden).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class LoopListViewItem2 : MonoBehaviour
    {
        public LoopListView2 ParentListView { get; internal set; }
        public int ItemIndex { get; internal set; }
        internal string prefabName;
    }

    public class LoopListView2 : MonoBehaviour
    {
        public List<GameObject> ItemPrefabList = new List<GameObject>();

        Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
        int itemCount;
        int currentIndex;
        readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
        readonly List<LoopListViewItem2> free = new List<LoopListViewItem2>();
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public ScrollRect ScrollRect
        {
            get { return GetComponent<ScrollRect>(); }
        }

        Transform Content
        {
            get
            {
                ScrollRect scroll = ScrollRect;
                return scroll != null && scroll.content != null ? (Transform)scroll.content : transform;
            }
        }

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
        {
            this.onGetItemByIndex = onGetItemByIndex;
            SetListItemCount(itemTotalCount);
        }

        public void SetListItemCount(int itemCount, bool resetPos = true)
        {
            this.itemCount = itemCount;
            RefreshAllShownItem();
        }

        /// <summary>Gives every item back and asks the callback for all of them again.</summary>
        public void RefreshAllShownItem()
        {
            foreach (LoopListViewItem2 item in shown)
            {
                item.gameObject.SetActive(false);
                free.Add(item);
            }
            shown.Clear();
            for (currentIndex = 0; currentIndex < itemCount; currentIndex++)
            {
                LoopListViewItem2 item = onGetItemByIndex(this, currentIndex);
                if (item == null)
                    continue;
                item.transform.SetAsLastSibling();
                shown.Add(item);
            }
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            LoopListViewItem2 item = free.Find(i => i != null && i.prefabName == itemPrefabName);
            if (item != null)
                free.Remove(item);
            else
            {
                GameObject prefab = FindPrefab(itemPrefabName);
                if (prefab == null)
                {
                    Debug.LogError("LoopListView2: no item prefab " + itemPrefabName);
                    return null;
                }
                GameObject go = Instantiate(prefab, Content, false);
                go.name = itemPrefabName;
                item = go.GetComponent<LoopListViewItem2>();
                if (item == null)
                    item = go.AddComponent<LoopListViewItem2>();
                item.prefabName = itemPrefabName;
            }
            item.ParentListView = this;
            item.ItemIndex = currentIndex;
            item.gameObject.SetActive(true);
            return item;
        }

        // The first look-up (before any copy exists) finds the template; one inside the list is hidden.
        GameObject FindPrefab(string itemPrefabName)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(itemPrefabName, out prefab))
                return prefab;
            prefab = ItemPrefabList.Find(p => p != null && p.name == itemPrefabName);
            if (prefab == null)
            {
                foreach (Transform child in GetComponentsInChildren<Transform>(true))
                {
                    if (child.name == itemPrefabName)
                    {
                        prefab = child.gameObject;
                        break;
                    }
                }
            }
            if (prefab != null && prefab.transform.IsChildOf(transform))
                prefab.SetActive(false);
            prefabs[itemPrefabName] = prefab;
            return prefab;
        }

        /// <summary>Puts the content so that the item at itemIndex is at the top, offset further down.</summary>
        public void MovePanelToItemIndex(int itemIndex, float offset)
        {
            float y = offset;
            for (int i = 0; i < itemIndex && i < shown.Count; i++)
            {
                var rect = shown[i].GetComponent<RectTransform>();
                if (rect != null)
                    y += rect.sizeDelta.y;
            }
            Transform content = Content;
            content.localPosition = new Vector3(content.localPosition.x, y, content.localPosition.z);
        }

        public void OnItemSizeChanged(int itemIndex)
        {
        }
    }
}
