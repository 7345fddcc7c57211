using UnityEngine;

public class CamScript : MonoBehaviour
{
    public bool bStop;
    // Offsets the viewport center according to the FOV. The provided offsets are normalized (-1 to 1)
    public Vector2 viewportOffset;

    /// <summary>
    /// Runs before each cull of this camera, recomputing the projection every frame.
    /// </summary>
    void OnPreCull()
    {
        if (bStop) { return; }

        // Store the target viewport
        Rect targetViewport = new Rect(0, 0, 1, 1);

        // Positive vertical offset
        Vector2 sOffs = Vector2.one;
        if (viewportOffset.y >= 0)
        {
            // Example with offset (0.2,-0.5). The viewport becomes x 0, y 0.5, width 0.8, height
            // 0.5. The matrix scales by 1.25 and 2 and translates by -0.25 and 1, so the full
            // image stays unsquashed with its centre shifted.
            targetViewport.height = 1f - viewportOffset.y;
            sOffs.y = 1;
        }
        else
        { // negative offset
            targetViewport.y = -viewportOffset.y;
            targetViewport.height = 1f + viewportOffset.y;
            sOffs.y = -1;
        }

        // Positive horizontal offset
        if (viewportOffset.x >= 0)
        {
            targetViewport.width = 1 - viewportOffset.x;
            sOffs.x = 1;
        }
        else
        { // negative offset
            targetViewport.x = -viewportOffset.x;
            targetViewport.width = 1f + viewportOffset.x;
            sOffs.x = -1;
        }

        // Don't allow the viewport to become 0 (ie, negative width/height)
        if (targetViewport.width == 0) targetViewport.width = 0.001f;
        if (targetViewport.height == 0) targetViewport.height = 0.001f;

        // Reset the projection matrix
        camera.rect = new Rect(0, 0, 1, 1);
        // The rect must be reset first so the base matrix is built for the full-screen aspect.
        camera.ResetProjectionMatrix();

        // Store the visible matrix (including our target FOV)
        Matrix4x4 sourceMatrix = camera.projectionMatrix;

        // Calculate the target projection matrix
        camera.rect = targetViewport;
        Matrix4x4 targetMatrix = Matrix4x4.TRS(
            new Vector3(sOffs.x * (-1f / targetViewport.width + 1f), sOffs.y * (-1f / targetViewport.height + 1f), 0),
            Quaternion.identity,
            new Vector3(1f / targetViewport.width, 1f / targetViewport.height, 1)
        );

        // Set the target projection matrix with the scaling applied to it
        camera.projectionMatrix = targetMatrix * sourceMatrix;
    }
}
