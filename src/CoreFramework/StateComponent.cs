using UnityEngine;

namespace CoreFramework
{
    /// <summary>
    /// Shows the child named after the current state and hides the other children.
    /// </summary>
    public class StateComponent : MonoBehaviour
    {
        public string m_state { get; private set; }

        public void SetState(string state)
        {
            m_state = state;
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(child.name == state);
            }
        }
    }
}
