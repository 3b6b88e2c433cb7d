// Stand-in for Cardboard Controls+'s CardboardControl manager and its trigger. The device side (the example)
// presses and releases the trigger; a press of 0.4 s or less is also a click.
using CardboardControlDelegates;
using UnityEngine;

public class CardboardControl : MonoBehaviour
{
    public CardboardControlTrigger trigger = new CardboardControlTrigger();
}

public class CardboardControlTrigger
{
    private const float CLICK_TIME = 0.4f;

    private float m_pressTime;

    public event CardboardControlDelegate OnDown;
    public event CardboardControlDelegate OnUp;
    public event CardboardControlDelegate OnClick;

    public void Press()
    {
        m_pressTime = Time.time;
        OnDown?.Invoke(this);
    }

    public void Release()
    {
        OnUp?.Invoke(this);
        // Frame times are sums of 0.02 s steps, so a hundredth of a frame is allowed for rounding.
        if (Time.time - m_pressTime <= CLICK_TIME + 0.0002f)
        {
            OnClick?.Invoke(this);
        }
    }
}
