/*
 * Builds a cut-off piece as its own mesh, placed where its parent is. When AddAnimation is called,
 * it spawns a move effect at that spot and hands this view to the effect's MoveToMoneny component.
 */
using Entitas;
using iSlash;
using UnityEngine;
using static BralaVik.GameBattleResource;


public class RemoveEntityView : MonoBehaviour
{
    public ShapeCompView ShapeComponent;
    public GameObject Shape;
    public Color ShapeColor;
    private Vector3 _veloctiy = Vector3.zero;
    private Vector3 _target = Vector3.zero;
    

    public void Init(ShapePoint[] points, GameObject parent, Material[] shapeMaterial, MeshCreatorSettings meshSettings,
                     MeshCreator mainMeshCreator, Color color)
    {
        gameObject.layer = parent.layer;
        var parentTransform = parent.transform;
        // The piece becomes a sibling of the parent and copies its local position, scale and
        // rotation, so it appears exactly over the parent.
        gameObject.transform.parent = parentTransform.parent;
        gameObject.transform.localPosition = parentTransform.localPosition;
        gameObject.transform.localScale = parentTransform.localScale;
        gameObject.transform.localRotation = parentTransform.localRotation;
        ShapeColor = color;
        ShapeComponent = new ShapeCompView();
        ShapeComponent.Init(gameObject,  Shape, points, shapeMaterial, meshSettings);
    }

    private void MoveFinish()
    {
        GameObject moveEffect;
        // The fire effect is used while the game context's power-blade item flag is set; otherwise
        // the plain effect is used.
        if (Contexts.sharedInstance.game.isItemPowerBlade)
        {
            moveEffect = (GameObject) BattleResource.GetAsset("P_MoveEffect_Fire");
        }
        else
        {
            moveEffect = (GameObject)BattleResource.GetAsset("P_MoveEffect");
        }
        GameObject go = UnityEngine.Object.Instantiate(moveEffect);
        go.transform.position = gameObject.transform.position;
        go.transform.parent = gameObject.transform.parent;
        MoveToMoneny mtm = go.GetComponent<MoveToMoneny>();
        mtm.Init(this);
    }

    public void AddAnimation(Vector3 offset, float moveTime)
    {
        // The offset is stored as the target, and the effect is spawned at once.
        _target = offset;
        MoveFinish();
    }
}
