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
        bool returnStatement = false;
        switch (this.rotationTarget)
        {
            case RotationTarget.Half180:
                // Euler angles here lie in 0 to 360, so this holds near 0 or 180; 179.95 fails,
                // since the remainder is 179.95.
                returnStatement = Mathf.Abs(this.currentRotation % 180) < 0.1f;
                break;
            case RotationTarget.Full360:
                returnStatement = Mathf.Abs(this.currentRotation % 360) < 0.1f;
                break;
        }
        return returnStatement;
    }
    #endregion
}
