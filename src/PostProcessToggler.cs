/*
 * Disables this object's post-processing layer at the lowest quality level, index 0, and leaves it
 * on at higher levels.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessToggler : MonoBehaviour
{
    private void Awake()
    {
        PostProcessLayer layer = GetComponent<PostProcessLayer>();
        if (QualitySettings.GetQualityLevel() < 1)
            layer.enabled = false;
    }
}
