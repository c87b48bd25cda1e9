// Stand-in for UI Extensions: ScrollSnapBase and VerticalScrollSnap with the game's own (non-stock) page API. Pages are
// the children of the snap's object, laid out top to bottom one page height apart; nothing scrolls by itself.
using System;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollSnapBase : MonoBehaviour
    {
        protected int m_CurrentPage;
    }

    public class VerticalScrollSnap : ScrollSnapBase
    {
        // Instantiates the prefab as a new last page.
        public GameObject AddComponent(GameObject prefab) { return InsertComponent(Instantiate(prefab)); }

        // Adopts an existing object as a new last page.
        public GameObject InsertComponent(GameObject page)
        {
            page.transform.SetParent(transform, false);
            return page;
        }

        public void SetPage(int page) { m_CurrentPage = Math.Max(0, Math.Min(page, transform.childCount - 1)); }

        public void UpdateLayout()
        {
            float height = ((RectTransform)transform).rect.height;
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(0, -i * height, 0);
        }

        // Normalized position of the current page: 0 at the first page, 1 at the last.
        public float GetScrollPos() { return transform.childCount > 1 ? (float)m_CurrentPage / (transform.childCount - 1) : 0f; }
    }
}
