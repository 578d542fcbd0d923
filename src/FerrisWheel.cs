using UnityEngine;

public class FerrisWheel : MonoBehaviour
{
    public Transform[] seats;

    // Update is called once per frame
    void Update()
    {
        foreach (Transform t in seats)
        {
            // World rotation is reset every frame so seats hang upright while the wheel turns.
            t.eulerAngles = Vector3.zero;
        }
    }
}
