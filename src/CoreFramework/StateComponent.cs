using UnityEngine;

namespace CoreFramework
{
    /// <summary>
    /// Shows the child named after the current state and hides the other children.
    /// </summary>
    public class StateComponent : MonoBehaviour
    {
        public void SetState(string state)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(child.name == state);
            }
        }
    }
}
