using UnityEngine;

public class SwooshRotationEffect : MonoBehaviour
{
    #region Serializables
    [SerializeField]
    RotationAxis rotationAxis;
    [SerializeField]
    RotationTarget rotationTarget;
    #endregion
    #region Types
    [System.Serializable]
    enum RotationAxis
    {
        X,
        Y,
        Z
    };

    [System.Serializable]
    enum RotationTarget
    {
        Half180,
        Full360
    };
    #endregion
    #region Privates
    float oldRotation, currentRotation;
    #endregion
    #region Unity functions
    // Starts from the current angle, so the first frame is not taken for a crossing from 0.
    private void Start() => SetRotations();

    private void Update()
    {
        // Plays on every left click regardless of rotation.
        if (Input.GetMouseButtonDown(0)) Singleton<AudioManager>.Instance.PlaySound(AudioClipNames.SwooshSound);
        SetRotations();

        // Nothing rotated this frame, so the target check is skipped and a stopped object doesn't
        // replay the sound each frame.
        if (oldRotation == currentRotation) return;

        if (HasReachedTargetRotation()) Singleton<AudioManager>.Instance.PlaySound(AudioClipNames.SwooshSound);
    }
    #endregion
    #region Internal Logic
    private void SetRotations()
    {
        this.oldRotation = this.currentRotation;

        switch (this.rotationAxis)
        {
            case RotationAxis.X:
                this.currentRotation = this.transform.localEulerAngles.x;
                break;
            case RotationAxis.Y:
                this.currentRotation = this.transform.localEulerAngles.y;
                break;
            case RotationAxis.Z:
                this.currentRotation = this.transform.localEulerAngles.z;
                break;
        }
    }

    private bool HasReachedTargetRotation()
    {
        bool reached = false;
        switch (this.rotationTarget)
        {
            case RotationTarget.Half180:
                // Euler angles here lie in 0 to 360, so 0 or 180 was reached or crossed this frame
                // when the old and the current angle lie in different halves.
                reached = (int)(this.oldRotation / 180) != (int)(this.currentRotation / 180);
                break;
            case RotationTarget.Full360:
                // Crossing 0 shows as a jump of more than half a turn, from near 360 to near 0 or back.
                reached = Mathf.Abs(this.currentRotation - this.oldRotation) > 180;
                break;
        }
        return reached;
    }
    #endregion
}
