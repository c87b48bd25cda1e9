using System;
using UnityEngine;

/// <summary>Destroys its object once the animator's current clip has played through, then calls back.</summary>
public class animationAutoDestroy : MonoBehaviour
{
    private Action m_FinishedCallback;

    public void SetFinishedCallback(Action finishedCallback)
    {
        m_FinishedCallback = finishedCallback;
    }

    void Update()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null && (animator.IsInTransition(0) || animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1))
        {
            return;
        }
        Destroy(gameObject);
        if (m_FinishedCallback != null)
        {
            m_FinishedCallback();
        }
    }
}
