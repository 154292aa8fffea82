/*
 * Declares tween loop modes, an easing delegate that maps a percent to a float, and selectable
 * ease curves.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SCTween
{
    public enum LoopType {Loop,PingPong, PingPongEase};
}

public delegate float Ease(float percent);

public enum EaseSelection {
    Linear,
    EaseInSine, EaseIn, EaseInCubic, EaseInQuart, EaseOutSine, EaseOut, EaseOutCubic, EaseOutQuart, EaseInOutSine, EaseInOut, EaseInOutCubic, EaseInOutQuart
};
