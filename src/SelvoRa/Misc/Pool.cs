using System.Collections.Generic;
using UnityEngine;

namespace SelvoRa.Misc
{
    /// <summary>
    /// A fixed set of copies of a prefab. An item is free while its object is inactive: Get
    /// activates one, Release deactivates it.
    /// </summary>
    public class Pool<T> where T : Component
    {
        private readonly List<T> _items = new List<T>();

        #region Getter/Setter
        public int Length
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// How many items are free.
        /// </summary>
        public int Available
        {
            get { return _items.FindAll(item => item.gameObject.activeSelf == false).Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }
        #endregion

        /// <summary>
        /// Makes count copies of the prefab. The prefab is inactive, so the copies are free and
        /// none of them is enabled yet.
        /// </summary>
        public void Generate(T prefab, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                _items.Add(Object.Instantiate(prefab));
            }
        }

        /// <summary>
        /// Activates and returns a free item, or null when none is free.
        /// </summary>
        public T Get()
        {
            T item = _items.Find(i => i.gameObject.activeSelf == false);

            if (item != null)
            {
                item.gameObject.SetActive(true);
            }

            return item;
        }

        /// <summary>
        /// Frees the item; releasing a free item changes nothing.
        /// </summary>
        public void Release(T item)
        {
            item.gameObject.SetActive(false);
        }

        public void Clean()
        {
            _items.ForEach(Release);
        }
    }
}
