/*
 * Pulses tButton's local scale back and forth between vButton1 and vButton2 while spinning it
 * about its forward axis at fRotateSpeed degrees per second.
 */
using UnityEngine;

public class ButtonSwap : MonoBehaviour {

    public Transform tButton;

    public float fRotateSpeed;

    public Vector3 vButton1;
    public Vector3 vButton2;

    public float fPingPongSpeedAmount;

    private float fPingPongSpeed;

    /// <summary>
    /// 0 scales toward vButton2, 1 scales back toward vButton1.
    /// </summary>
    private int iButton = 0;

	void Start () {
	
	}
	
	void Update () {

        switch (iButton)
        {
            case 0:
                fPingPongSpeed += Time.deltaTime;
                tButton.localScale = Vector3.Lerp(vButton1, vButton2, fPingPongSpeed * fPingPongSpeedAmount);
                // Each leg lasts 1 / fPingPongSpeedAmount seconds, so 0.5 gives 2 seconds; the
                // timer then resets and the direction flips.
                if (fPingPongSpeed * fPingPongSpeedAmount >= 1)
                {
                    fPingPongSpeed = 0;
                    iButton += 1;
                }
                break;

            case 1:
                fPingPongSpeed += Time.deltaTime;
                tButton.localScale = Vector3.Lerp(vButton2, vButton1, fPingPongSpeed * fPingPongSpeedAmount);
                if (fPingPongSpeed * fPingPongSpeedAmount >= 1)
                {
                    fPingPongSpeed = 0;
                    iButton -= 1;
                }
                break;
            
        }

        tButton.Rotate(Vector3.forward * (fRotateSpeed * Time.deltaTime));
	}
}
