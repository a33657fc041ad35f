/*
 * Merges the meshes of this object and its children into a single mesh on this object at start,
 * hides the source objects, and gives each resulting submesh the material gathered from the
 * renderer at the same position.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CombineMesh : MonoBehaviour
{

    void Start()
    {
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        // A material sits at index i, and submesh i comes from filter i, so the two lists must
        // come back in the same order and count.
        Material[] materials = new Material[meshRenderers.Length];

        for (int i = 0; i < meshRenderers.Length; i++)
            materials[i] = meshRenderers[i].sharedMaterial;

        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];
        int index = 0;
        while (index < meshFilters.Length)
        {
            combine[index].mesh = meshFilters[index].sharedMesh;
            combine[index].transform = meshFilters[index].transform.localToWorldMatrix;
            meshFilters[index].gameObject.SetActive(false);

            index++;
        }

        transform.GetComponent<MeshRenderer>().sharedMaterials = materials;
        // Passing false keeps one submesh per CombineInstance. Reading .mesh gives this filter its
        // own mesh instance, so the combined result does not go into a shared asset.
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, false);
        // GetComponentsInChildren also returns this object's own filter, so the loop deactivated
        // this object as well; this line turns it back on.
        transform.gameObject.SetActive(true);
    }
}
