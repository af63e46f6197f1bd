/*
 * A loading screen made of a left and a right position tween: Show plays both in reverse, and Hide
 * plays both forward. Each call clears both finished flags. The registered callbacks run only when
 * both tweens have finished. The first instance to wake becomes the shared one and hooks the tween
 * callbacks; later ones destroy their own component.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILoading : MonoBehaviour
{
    private static UILoading _instance;
    public TweenPosition tweenLeft;
    public TweenPosition tweenRight;

    private bool leftFinished;
    private bool rightFinished;

    /// <summary>
    /// Callbacks stay registered until removed, so they run after every Show and Hide, not just the
    /// next one.
    /// </summary>
    private List<EventDelegate> onFinished = new List<EventDelegate>();

    public static UILoading instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UILoading>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null || _instance == this)
        {
            _instance = this;
            tweenLeft.AddOnFinished(OnTweenLeftFinished);
            tweenRight.AddOnFinished(OnTweenRightFinished);
        }
        else
        {
            Destroy(this);
        }
    }

    public void Show()
    {
        leftFinished = false;
        rightFinished = false;
        tweenLeft.PlayReverse();
        tweenRight.PlayReverse();
    }

    public void Hide()
    {
        leftFinished = false;
        rightFinished = false;
        tweenLeft.PlayForward();
        tweenRight.PlayForward();
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void RemoveOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Remove(onFinished, del);
    }

    private void OnTweenLeftFinished()
    {
        leftFinished = true;
        // Both handlers check both flags, so whichever tween ends last runs the callbacks, once
        // per Show or Hide.
        if (leftFinished && rightFinished)
        {
            EventDelegate.Execute(onFinished);
        }
    }

    private void OnTweenRightFinished()
    {
        rightFinished = true;
        if (leftFinished && rightFinished)
        {
            EventDelegate.Execute(onFinished);
        }
    }
}
