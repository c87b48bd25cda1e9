/*
 * Base component for animated frontend elements: Awake caches this object's Animator, and the Play
 * helpers run a named state only when one was found, doing nothing otherwise.
 */
using UnityEngine;

public class FrontendAnimatable : MonoBehaviour
{
    public string AnimatableID;

    public string IntroAnimation;
    public string OutroAnimation;
    public string ClickAnimation;

    protected Animator anim;

	/// <summary>
	/// An override that skips base.Awake leaves anim null.
	/// </summary>
	public virtual void Awake ()
    {
        anim = GetComponent<Animator>();
	}
	
    public virtual void Start()
    {

    }

	public virtual void Update ()
    {

	}

    public virtual void PlayAnim(string animID)
    {
        if (anim != null)
        {
            anim.Play(animID);
        }
    }

    public virtual void PlayIntro()
    {
        if (anim != null)
        {
            anim.Play(IntroAnimation);
        }
    }

    public virtual void PlayOutro()
    {
        if (anim != null)
        {
            anim.Play(OutroAnimation);
        }
    }
}
