/*
 * Holds the size and aircraft height offset that AI units use to pick patrol points.
 */
using UnityEngine;

public class SceneBehaviour : MonoBehaviour
{
    public float SceneHeightError = 120f;//PVE HEIGHT ERROR!!!
    [Header("Scene sizes")]
    public Vector3 SceneSizes = new Vector3(1000, 200, 1000);
    public float GetSceneHeightError()
    {
        return SceneHeightError;
    }
    public Vector3 GetSceneSizes()
    {
        return SceneSizes;
    }
}
