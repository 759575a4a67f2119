// Stand-in for the progress bar plug-in: the bar's fill, 0 to 1.
using UnityEngine;

public class ProgressBarPro : MonoBehaviour
{
    float value;
    public float Value { get => value; set => this.value = Mathf.Clamp01(value); }
}
