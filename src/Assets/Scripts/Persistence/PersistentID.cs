/*
 * Identifies an object by text built from its x and y position. When the object is destroyed, it
 * raises an object-destroyed event carrying that ID.
 */
using Assets.Scripts.Events;
using UnityEngine;

namespace Assets.Scripts.Persistence
{
    public class PersistentID : MonoBehaviour
    {
        public string UniqueID => $"{transform.position.x}-{transform.position.y}";

        private void OnDestroy()
        {
            EventManager.Instance.ObjectDestroyed(this, new ValueEventArgs<string>(UniqueID));
        }

    }
}
