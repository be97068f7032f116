/*
 * Shows this glow only while the player is powered, and each frame sets its local position to the
 * unit direction from the main camera to its parent plus half a unit up, then turns it toward that
 * camera.
 */
using UnityEngine;

public class SparkGlow : MonoBehaviour
{
    private MeshRenderer meshRenderer;

    private void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
    }

    private void Update()
    {
        if (Player.Instance)
        {
            meshRenderer.enabled = Player.Instance.Powered;

            if (Camera.main)
            {
                var direction = Vector3.Normalize(transform.parent.position - Camera.main.transform.position);
                transform.localPosition = direction + Vector3.up * 0.5f;
                transform.LookAt(Camera.main.transform.position);
            }
        }
    }
}
