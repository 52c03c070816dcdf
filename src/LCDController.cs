/*
 * Simulates LCD segments. Awake registers every child Graphic on the LCD layer, and views then
 * switch each one on or off through the indexer. Update eases each segment's level toward its
 * target and tints it between offColor and onColor, so segments fade rather than snap. OverrideOff
 * blanks every segment without touching the targets, so clearing it brings back the last picture.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LCDController : MonoBehaviour
{
    /// <summary>
    /// Per-segment record: targetState is 0 or 1, and state is the displayed level fading between
    /// them.
    /// </summary>
    private class LCDControl
    {
        public LCDControl(Graphic targetImage)
        {
            this.targetImage = targetImage;
            targetState = 0;
            state = 0;
            response = 0.001f;
        }

        public Graphic targetImage;
        public float targetState;
        public float state;
        public float response;
    }

    //Objects
    private List<LCDControl> allImages = new List<LCDControl>();

    //Maps
    private Dictionary<Graphic, LCDControl> imageMap = new Dictionary<Graphic, LCDControl>();

    //Settings
    [Header("Colors")]
    /// <summary>
    /// How bright is the LCD when the pixels are "on"?
    /// </summary>
    public Color onColor = new Color(0, 0, 0, 0.5f);

    /// <summary>
    /// How bright is the LCD behind what's on?
    /// </summary>
    public Color offColor = new Color(0, 0, 0, 0.05f);

    [Header("Responsiveness")]
    /// <summary>
    /// How long to the LCD to respond?
    /// </summary>
    public float responseTime = 0.05f;
    public float responseVariance = 0.02f;
    public float epsilon = 0.001f;

    //Properties
    public bool OverrideOff { get; set; }

    //API
    public bool this[Graphic img]
    {
        get
        {
            // Reports the requested state, not the faded level. A Graphic not registered in Awake
            // makes the dictionary lookup throw.
            return imageMap[img].targetState >= 0.5f;
        }
        set
        {
            imageMap[img].targetState = value ? 1.0f : 0.0f;
        }
    }

    //Unity events
    void Awake()
    {
        Graphic[] components = GetComponentsInChildren<Graphic>();
        int LCDLayerIndex = LayerMask.NameToLayer("LCD");

        for(int n = 0; n < components.Length; ++n)
        {
            // Only graphics on the LCD layer become segments; other graphics under this object are
            // left alone.
            if (components[n].gameObject.layer != LCDLayerIndex) continue;

            LCDControl control = new LCDControl(components[n]);
            allImages.Add(control);
            imageMap.Add(components[n], control);
            // Starts each segment at the off tint, since state begins at 0.
            control.targetImage.color = Color.Lerp(offColor, onColor, control.state);
        }
    }

    void Update()
    {
        //Cycle through all the images known to this LCD controller
        for(int n = 0; n < allImages.Count; ++n)
        {
            float destinationState = OverrideOff ? 0 : allImages[n].targetState;

            // Segments already at their destination are skipped, so color is only written while
            // fading.
            if (allImages[n].state != destinationState)
            {
                // Exponential ease. With responseTime 0.05 at 60 fps the factor is about 0.33,
                // covering a third of the remaining gap per frame. Frames of 0.05 s or longer jump
                // straight to the target.
                allImages[n].state = Mathf.Lerp(allImages[n].state, destinationState, Time.deltaTime * (1.0f / responseTime));
                // Snaps once within epsilon, because the ease alone approaches but never lands and
                // the inequality check would keep the segment updating.
                if (Mathf.Abs(allImages[n].state - destinationState) <= epsilon) allImages[n].state = destinationState;
                allImages[n].targetImage.color = Color.Lerp(offColor, onColor, allImages[n].state);
            }
        }
    }
}
