/*
 * Keeps a label's size on screen by undoing its parent's scale while the shared IsChange flag is
 * set.
 */
using UnityEngine;

/// <summary>
/// 画布上的标注文字：画布缩放时反向缩放，文字在屏幕上大小不变
/// </summary>
public class UILableChange : MonoBehaviour
{
    /// <summary>
    /// 这一帧画布缩放改变了
    /// </summary>
    public static bool IsChange = false;

    void LateUpdate()
    {
        if (IsChange && transform.parent != null)
        {
            float scale = transform.parent.lossyScale.x;
            // A zero or negative parent scale is skipped and the last scale stays, so 1/scale
            // never divides by zero.
            if (scale > 0)
            {
                transform.localScale = new Vector3(1 / scale, 1 / scale, 1);
            }
        }
    }
}
