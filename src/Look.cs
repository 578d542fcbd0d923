/*
 * A touch-driven camera look. LateUpdate adds finger drags on the right two-thirds of the screen
 * to a yaw and pitch target, clamps the pitch and subtracts recoil. It then eases this transform's
 * local pitch and its parent's yaw toward those targets. Start locks the cursor, takes the yaw
 * from the current heading and the sensitivity from ProgressManager when one exists. Other code
 * can override yaw, recoil and sensitivity through the public setters.
 */
using UnityEngine;

public class Look : MonoBehaviour
{
    public float sensitivity = 10;
    float mouseY;
    float mouseX;
    float origSens;
    float smoothPitch;
    float recoil;
    float smoothYaw;
    // Use this for initialization
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        mouseX = transform.eulerAngles.y;
        if (ProgressManager.Instance)
        {
            sensitivity = ProgressManager.Instance.sensitivity;
        }
        origSens = sensitivity;
    }
    public void SetYaw(float yaw)
    {
        mouseX = yaw;
    }
    public void SetRecoil(float amount)
    {
        recoil = amount;
    }
    public void ResetSensitivity()
    {
        sensitivity = origSens;
    }

    void LateUpdate()
    {
             // Only touches in the Moved phase with x above Screen.width/3 count (integer
             // division, e.g. 1920 gives 640). Dragging up lowers mouseY.
             if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    //Make sure the finger is not touching the left side of the screen.
                    if (Input.GetTouch(i).position.x > Screen.width / 3 && Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        mouseY -= Input.touches[i].deltaPosition.y * sensitivity * Time.deltaTime;
                        mouseX += Input.touches[i].deltaPosition.x * sensitivity * Time.deltaTime;
                    }
                }
            }


        // Recoil is subtracted after the clamp and on every frame until SetRecoil changes it, so
        // the pitch can reach -70 minus the recoil.
        mouseY = Mathf.Clamp(mouseY, -70, 70);
        mouseY -= recoil;

        LookY();
        LookX();
    }

    void LookX()
    {
        Quaternion currRot = Quaternion.Euler(transform.parent.eulerAngles);
        // Smoothing has two stages. At 60 fps, smoothYaw moves half the remaining gap per frame,
        // then the rotation lerps at a factor of 1/3. Lerp clamps t, so below 30 fps the first
        // stage snaps straight to the target.
        smoothYaw = Mathf.Lerp(smoothYaw, mouseX, Time.deltaTime * 30);
        Quaternion targetRotation = Quaternion.Euler(new Vector3(0, smoothYaw, 0));
        transform.parent.rotation = Quaternion.Lerp(currRot, targetRotation, Time.deltaTime * 20);
    }

    void LookY()
    {
        Quaternion currRot = Quaternion.Euler(transform.localEulerAngles);
        smoothPitch = Mathf.Lerp(smoothPitch, mouseY, Time.deltaTime * 30);
        Quaternion targetRotation = Quaternion.Euler(new Vector3(smoothPitch, 0, 0));
        transform.localRotation = Quaternion.Lerp(currRot, targetRotation, Time.deltaTime * 20);
        
    }
    /// <summary>
    /// This writes the world rotation directly from the gyro attitude with z zeroed and w negated,
    /// bypassing the smoothed look.
    /// </summary>
    void GyroModify()
    {
        Gyroscope gyro = Input.gyro;

        transform.rotation = new Quaternion(gyro.attitude.x, gyro.attitude.y, 0, -gyro.attitude.w);
      
    }
}
