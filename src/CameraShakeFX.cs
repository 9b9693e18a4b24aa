/*
 * Shakes its transform side to side around the local position captured in Init, for a quarter
 * second after each Shake call.
 */
using UnityEngine;

public class CameraShakeFX : CachedBehaviour
{
    private Vector3 localPosition;
    private float fxTime = 0.25f;
    private float fxPeriod = 0.05f;

    private float power = 0.5f;

    private float timer;

    public override void Init()
    {
        base.Init();

        localPosition = CachedTransform.localPosition;

        timer = 0;

        // Starts disabled, so Update runs only after Shake.
        enabled = false;
    }

    public void Shake(float power)
    {
        if (power < this.power) return;
        timer = 0;
        enabled = true;
        this.power = power;
    }

    public void Update()
    {

        timer += Time.deltaTime;
        if (timer > fxTime)
        {
            CachedTransform.localPosition = localPosition;
            enabled = false;
            return;
        }

        // The cosine completes one cycle every 0.1 s; at t = 0.05 the offset is -power.
        Vector3 offset = Vector3.right * Mathf.Cos(Mathf.PI * timer / fxPeriod) * power;
        CachedTransform.localPosition = localPosition + offset;
    }
}
