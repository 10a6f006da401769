/*
 * Drives a paged carousel scrollbar in which positions 0..1 map to pages 1..count in steps of
 * 1/(count-1). Pressing stops any easing, and releasing snaps to the nearest page. move advances
 * one page every moveTime seconds, and the buttons jump to fixed positions. Each path sets
 * mTargetValue and mNeedMove, and Update eases the scrollbar toward the target with SmoothDamp.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滑动条控制
/// </summary>
public class SliderControl : MonoBehaviour
{
    public Text PageNumText;
    public Scrollbar m_Scrollbar;
    /// Slider自动归位的目标值
    private float mTargetValue;
    // 移动速度
    private const float MOVE_SPEED = 1f;
    // 移动平滑时间
    private const float SMOOTH_TIME = 0.1f;

    // 滑动条归位速率，用于SmoothDamp方法
    private float mMoveSpeed;
    // 一共多少页，不能小于2
    private int count = 9;
    // 轮播的时间间隔
    private float moveTime = 10f;

    //松手时吸附到最近一页的判定系数
    private float responseRate = 2f;
    /// <summary>
    /// Page position that move advances from; drags and button clicks keep it in step with the
    /// target, so auto-advance continues from the page shown.
    /// </summary>
    private float value = 0;
    // 是否需要自动归位
    private bool mNeedMove = false;
    // Start is called before the first frame update
    void Start()
    {
    }
    public void setCount(int count) {
        this.count = count;
        PageNumText.text = "1/" + count;
    }
    public void OnPointerDown() {
        mNeedMove = false;
    }

    /// <summary>
    /// 滑动条自动滚动
    /// </summary>
    public void move() {
         // With count 9 the step is 0.125: after 8 steps value is exactly 1 (the last page), and
         // the next step gives 1.125 > 1, which wraps to page 1.
         value += (1.0f / (count - 1));
        if (value > 1)
        {
            value = 0;
        }
        OnPointerUp(this.value);
        Invoke("move", moveTime);
    }

    /// <summary>
    /// 滑动条滚动改变
    /// </summary>
    /// <param name="value"></param>
    public void OnPointerUp(float value)
    {
        mTargetValue = value;
        if (mTargetValue == 0)
        {
            PageNumText.text = "1/" + count;
        }
        else
        {
            // Page number from position: with count 9, a position of 0.5 gives 0.5*8+1 = 5 and
            // shows "5/9".
            PageNumText.text = (mTargetValue * (count - 1) + 1) + "/" + count;
        }
        // OnPointerUp是当事件被UI元素捕获要调用的方法，自然的也就代表了玩家放开了滑动条
        mNeedMove = true;
        mMoveSpeed = 0f;
    }
    public void OnPointerUp()
    {
        
        float unit = 1.0f / (count - 1);
        for (int i = 0; i < count; i ++) {
            // Picks the first page whose threshold (half a step past it, as responseRate is 2) the
            // scrollbar does not pass. With count 9 and the scrollbar at 0.3, thresholds 0.0625
            // and 0.1875 are passed but 0.3125 is not, so the target is 0.25, which is page 3.
            if (m_Scrollbar.value <= unit/ responseRate + unit * i)
            {
                mTargetValue = unit * i;
                value = mTargetValue;
                if (mTargetValue == 0)
                {
                    PageNumText.text = "1/" + count;
                }
                else
                {
                    PageNumText.text = (mTargetValue * (count - 1) + 1) + "/" + count;
                }
                // OnPointerUp是当事件被UI元素捕获要调用的方法，自然的也就代表了玩家放开了滑动条
                mNeedMove = true;
                mMoveSpeed = 0f;
                Debug.Log("mTargetValue========" + mTargetValue);
                Debug.Log("m_Scrollbar.value========" + m_Scrollbar.value);
                return;
            }
        }
    }

    /// <summary>
    /// 滑动条切换按钮
    /// </summary>
    /// <param name="value"></param>
    public void OnButtonClick(int value)
    {   
        switch (value) { 
            case 1:
                // Quarter steps fit a five-page carousel; an unknown number logs an error and
                // keeps the previous target.
                mTargetValue = 0;
                break;
            case 2:
                mTargetValue = 0.25f;
                break;
            case 3:
                mTargetValue = 0.5f;
                break;
            case 4:
                mTargetValue = 0.75f;
                break;
            case 5:
                mTargetValue = 1.0f;
                break;
            default:
                Debug.LogError("!!!!!");
                break;
        }
        // The page text and the carousel position follow the chosen page, as after a drag.
        this.value = mTargetValue;
        OnPointerUp(this.value);
        mNeedMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (mNeedMove) {
            // Within 0.01 of the target, the scrollbar is set exactly to it and easing stops,
            // instead of taking endless tiny SmoothDamp steps.
            if (Mathf.Abs(m_Scrollbar.value - mTargetValue) < 0.01f) {
                m_Scrollbar.value = mTargetValue;
                mNeedMove = false;
                return;
            }
            m_Scrollbar.value = Mathf.SmoothDamp(m_Scrollbar.value, mTargetValue, ref mMoveSpeed, SMOOTH_TIME);
        }
    }
}
