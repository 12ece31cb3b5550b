/*
 * Pet variant that finds its head bone by name, uses it as the mouth, and rotates it toward look
 * targets.
 */
using UnityEngine;

public class Pet3 : PetBase {
    public Transform neck;
    public string neckName = "Bip001 Head";

    protected override void Start() {
        neck = UnityHelperStatic.FindChildRecursively(transform, neckName);
        mouth = neck;

        base.Start();
    }

    protected override void Update() {
        base.Update();
    }

    /// <summary>
    /// The bone must have been found in Start, since neck is used here without a check.
    /// </summary>
    public override void UpdateLookIK(Vector3 pos) {
        Vector3 targetDir = new Vector3(0f, 0f, -1f);
        Vector3 sourceDir = pos - neck.position;

        Quaternion rot = Quaternion.FromToRotation(targetDir, sourceDir);
        // The world-space turn from -Z to the target is layered over the head's current rotation.
        neck.rotation = rot * neck.rotation;
    }

    public override void ClearLookIK() {
        neck.localRotation = Quaternion.identity;
    }
}
