using UnityEngine;

/// <summary>
/// 摄像机震动
/// </summary>
public class CameraShake : MonoBehaviour
{
    public bool IsEnabled;
    public bool isPlaying;
    public float duration = 0.5f;
    public float magnitude = 0.3f;

    private float elapsed;
    private Vector3 originalPos;

    void Update()
    {
        if (!IsEnabled || !isPlaying)
        {
            return;
        }
        if (elapsed == 0)
        {
            originalPos = transform.localPosition;
        }
        elapsed += Time.deltaTime;
        if (elapsed < duration)
        {
            transform.localPosition = originalPos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * magnitude;
        }
        else
        {
            transform.localPosition = originalPos;
            elapsed = 0;
            isPlaying = false;
        }
    }
}
