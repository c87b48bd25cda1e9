/*
 * Animated button. Start adds an EventTrigger for pointer down and up, and pointer down plays the
 * click clip. buttonEvent fires once the clip has ended and the pointer is released, with a
 * 0.15-second delay when the release came first. isActive and isClicked block further presses
 * until resetStateAfterEvent or Enable re-arms them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class frontendButton : FrontendAnimatable
{
    public UnityEvent buttonEvent;

    public bool resetStateAfterEvent;
        
    public string onClickAudio;

    bool isClicked;

    bool isActive = true;

    bool checkForAnimEnd;

    public override void Start()
    {
        base.Start();

        EventTrigger trigger = gameObject.AddComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((_) => { PointerDown(); });
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener((_) => { PointerUp(); });
        trigger.triggers.Add(entry);
    }

    public override void Update()
    {
        base.Update();

        if (checkForAnimEnd)
        {
            // The clip has ended once normalizedTime, a fraction of its length, passes 1.
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
            {
                checkForAnimEnd = false;
                // Reached when the pointer came up before the clip ended; checkForAnimEnd is
                // cleared first so that only one coroutine starts.
                StartCoroutine(ExecuteButtonEvent(0.15f));
            }
        }
    }

    IEnumerator ExecuteButtonEvent(float time) {
        yield return new WaitForSeconds(time);
        buttonEvent.Invoke();
        if (resetStateAfterEvent)
        {
            isActive = true;
            isClicked = false;
        }
    }

    public void PointerDown()
    {
        if (isClicked || !isActive)
        {
            return;
        }

        isClicked = true;

        if (anim != null)
        {
            // Layer -1 with time 0 restarts the click state from its beginning.
            anim.Play(ClickAnimation, -1, 0);       
        }
        else
        {
            // Without an Animator the event fires on press, and isClicked is cleared here, so the
            // following PointerUp returns before it touches anim.
            buttonEvent.Invoke();
            isActive = false;
            isClicked = false;
            if (resetStateAfterEvent)
            {
                isActive = true;
            }
        }
    }

    public void PointerUp()
    {
        if (!isClicked || !isActive)
        {
            return;
        }

        // Set before the event so further presses are ignored; it stays false unless
        // resetStateAfterEvent or Enable restores it.
        isActive = false;

        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
        {
            buttonEvent.Invoke();
            if (resetStateAfterEvent)
            {
                isActive = true;
                isClicked = false;
            }
        }
        else
        {
            checkForAnimEnd = true;
        }
    }

    public void Enable()
    {
        anim.Play("FrontendButton_Idle");
        isActive = true;
        isClicked = false;
        checkForAnimEnd = false;
    }

    public void Disable(bool animate = false)
    {
        isActive = false;
        if (animate)
        {
            anim.Play("FrontendButton_Disable");
        }
    }

    public void ShowPowerupEarned()
    {
        anim.Play("FrontendButton_Earn_SlowMo");
    }

}
