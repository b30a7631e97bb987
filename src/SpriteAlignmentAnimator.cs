/*
 * Chooses a sprite from the camera's yaw relative to this object's yaw, picking the away, right,
 * towards or left frames of the SpriteMatrix at targetAnimation and cycling them over time.
 */
using UnityEngine;

public class SpriteAlignmentAnimator : MonoBehaviour
{
    public float m_angle;
    public SpriteRenderer target;

    public SpriteMatrix[] animations;

    public int targetAnimation = 0;

   

    private void Start()
    {
        Calculate();
    }
    private void Update()
    {
        Calculate();
    }

    public void Calculate()
    {
        // Yaw difference; for example, a camera at 30 and an object at 300 gives -270, which
        // becomes 90 below.
        m_angle = Camera.main.transform.rotation.eulerAngles.y - transform.rotation.eulerAngles.y;
        if (m_angle < 0)
        {
            m_angle = 360 - Mathf.Abs(m_angle);
        }

        if (m_angle > 360)
        {
            m_angle = Mathf.Abs(m_angle) - 360;
        }

        // Each index covers 90 degrees centred on a multiple of 90; for example, 350 rounds to 4,
        // which wraps to 0 below.
        int index = Mathf.RoundToInt(m_angle / 90);

        if(index >= 4)
        {
            index = 0;
        }

        switch (index)
        {
            case 0:
                // The frame is round(Time.time × animationRate) modulo the frame count; for
                // example, rate 8 at time 1.3 gives 10, which is frame 2 of 4.
                target.sprite = animations[targetAnimation].away[Mathf.RoundToInt(Time.time * animations[targetAnimation].animationRate) % animations[targetAnimation].away.Length];
                break;
            case 1:
                target.sprite = animations[targetAnimation].right[Mathf.RoundToInt(Time.time * animations[targetAnimation].animationRate) % animations[targetAnimation].right.Length];
                break;
            case 2:
                target.sprite = animations[targetAnimation].towards[Mathf.RoundToInt(Time.time * animations[targetAnimation].animationRate) % animations[targetAnimation].towards.Length];
                break;
            case 3:
                target.sprite = animations[targetAnimation].left[Mathf.RoundToInt(Time.time * animations[targetAnimation].animationRate) % animations[targetAnimation].left.Length];
                break;
        }
    }

}

[System.Serializable]
public class SpriteMatrix
{
    public Sprite[] away;
    public Sprite[] right;
    public Sprite[] towards;
    public Sprite[] left;

    public float animationRate = 1f;
    public int defaultFrame = -1;
}
