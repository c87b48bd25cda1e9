/*
 * Drives a menu's intro and outro through its Animator, and through FrontendAnimatable components
 * on its direct children matched by string ID. Start caches the Animator and those child
 * components, so the other methods rely on it having run first. PlayOutro stores a callback that
 * Animation_AnimateOutroEnd later invokes, tying the end of the outro to the caller's code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseMenu : MonoBehaviour
{

    //=============================================================================
    // Settings
    //=============================================================================
    public string IntroAnimName;
    public string OutroAnimName;


    //=============================================================================
    // Private variables
    //=============================================================================
    private Action m_onOutroAnimEndCB;
    private List<FrontendAnimatable> m_animatableComponents;

    //=============================================================================
    // Protected variables
    //=============================================================================
    protected Animator anim;


    //=============================================================================
    // Unity Functions
    //=============================================================================
    // Use this for initialization
    virtual public void Start()
    {
        anim = GetComponent<Animator>();
        
        m_animatableComponents = new List<FrontendAnimatable>();
        // Iterating a Transform visits only its immediate children, so animatables on
        // grandchildren are never collected.
        foreach (Transform child in transform)
        {
            if (child.GetComponent<FrontendAnimatable>())
            {
                m_animatableComponents.Add(child.GetComponent<FrontendAnimatable>());
            }
        }
    }

    // Update is called once per frame
    virtual public void Update()
    {

    }

    virtual public void Awake()
    {

    }

    //=============================================================================
    // Public Functions
    //=============================================================================
    public void Animation_AnimateComponentIntro(string ID)
    {
        // Stops at the first component whose ID matches, so later duplicates are left untouched;
        // an unknown ID does nothing.
        foreach (FrontendAnimatable component in m_animatableComponents)
        {
            if (component.AnimatableID == ID)
            {
                component.PlayIntro();
                return;
            }
        }
    }

    virtual public void Animation_AnimateIntroEnd()
    {
        
    }

    public void Animation_AnimateComponentOutro(string ID)
    {
        foreach (FrontendAnimatable component in m_animatableComponents)
        {
            if (component.AnimatableID == ID)
            {
                component.PlayOutro();
                return;
            }
        }
    }

    virtual public void Animation_AnimateOutroEnd()
    {
        // The null check lets this run before any PlayOutro call. The callback is not cleared
        // afterwards, so a repeated call invokes it again until PlayOutro replaces it.
        if (m_onOutroAnimEndCB != null)
        {
            m_onOutroAnimEndCB();
        }
    }

    public void PlayIntro()
    {
        anim.Play(IntroAnimName);
    }

    public void PlayOutro(Action onOutroAnimEnd)
    {
        // Stored before playing so the end handler sees this outro's callback.
        m_onOutroAnimEndCB = onOutroAnimEnd;
        anim.Play(OutroAnimName);
    }
}
