/*
 * Animates a water stream through a string state machine that Update dispatches on every frame:
 * Start caches the instanced material of WaterRender and calls Enter. Enter, Exit and Stop each
 * record the time in LastTime and set State, and CheckTime measures progress against that time.
 * The Enter state grows Root along z and brings both tints to white over one second, then switches
 * to "Excute", which scrolls both textures without end. The Exit state shrinks and fades out, and
 * Stop leaves everything as it was.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveUV : MonoBehaviour
{
    private float WaveSpeed = -0.15f;//波纹移动的速度
    private float OffsetSpeedX = -0.2f;//贴图UV移动的速度

    private Vector2 WaveValueLimit = new Vector2(0.41f, 0.6f);//WaveValue上下限
    private Vector2 TrailSpeed = new Vector2(0, -0.4f);//水漏出贴图移动速度

    private Material WaterTrailMat;
    public Renderer WaterRender;
    private float x;
    /// <summary>
    /// Holds one of "None", "Enter", "Excute", "Exit" or "Stop"; any other value makes Update do
    /// nothing beyond the child material sync.
    /// </summary>
    [HideInInspector] public string State = "None";
    private float WaveValue;
    public GameObject Root;
    private Vector2 Offset;
    void Start()
    {
        WaterTrailMat = WaterRender.GetComponent<Renderer>().material;
        WaveValue = 0.5f;
        Enter();
    }
    private float LastTime;
    public void Enter()
    {
        LastTime = Time.time;
        State = "Enter";
    }
    public void Exit()
    {
        LastTime = Time.time;
        State = "Exit";
    }
    public void Stop()
    {
        State = "Stop";
        LastTime = Time.time;
    }
    void Update()
    {
        for (int i = 0; i < Root.transform.childCount; ++i)
        {
            // Gives every child of Root the material Root renders with, so the children show the
            // same offset and tint that the state updates animate on Root.
            Root.transform.GetChild(i).GetComponent<MeshRenderer>().material = Root.GetComponent<MeshRenderer>().sharedMaterial;
        }
        switch (State)
        {
            case "Enter":
                EnterUpdate();

                break;
            case "Excute":
                ExcuteUpdate();

                break;
            case "Exit":
                ExitUpdate();

                break;
            case "Stop":
                StopUpdate();

                break;

        }
    }
    void WaveUpdate()
    {
        // x keeps accumulating, so at -0.2 per second the offset reaches -1 after five seconds.
        x += OffsetSpeedX * Time.deltaTime;
        WaterTrailMat.SetTextureOffset("_MainTex", new Vector2(x, 0));

    }

    void WaterTrailUpdate()
    {
        if (!Root) return;
        Offset += TrailSpeed * Time.deltaTime;
        // Offset is kept between calls, so the trail resumes from where Enter left it when Excute
        // starts.
        Root.GetComponent<Renderer>().material.mainTextureOffset = Offset;

    }
    void ExcuteUpdate()
    {
        WaveUpdate();
        WaterTrailUpdate();
    }
    void StopUpdate()
    {

    }
    /// <summary>
    /// Each step runs only while its value is above zero, so a call after everything has faded
    /// changes nothing and State stays "Exit".
    /// </summary>
    void ExitUpdate()
    {
        if (!Root) return;
        if (Root.transform.localScale.z != 0)
        {

            float Value = Root.transform.localScale.z;
            Value -= Time.deltaTime;

            // Subtracting deltaTime and clamping at 0 takes a full z scale of 1 to 0 in about one
            // second.
            Root.transform.localScale = new Vector3(1, 1, Mathf.Max(Value, 0f));
        }
        if (WaterTrailMat.GetColor("_TintColor").a > 0)
        {

            float Value = WaterTrailMat.GetColor("_TintColor").a;
            Value -= Time.deltaTime;
            // The tint is rebuilt from white with only the reduced alpha, so any other RGB tint is
            // dropped while fading.
            Color C = Color.white;
            C.a = Value;
            WaterTrailMat.SetColor("_TintColor", C);
        }
        if (Root.GetComponent<Renderer>().material.GetColor("_TintColor").a > 0)
        {

            float Value = Root.GetComponent<Renderer>().material.GetColor("_TintColor").a;
            Value -= Time.deltaTime;
            Color C = Color.white;
            C.a = Value;
            Root.GetComponent<Renderer>().material.SetColor("_TintColor", C);
        }
    }
    void EnterUpdate()
    {
        if (Root)
        {
            Root.transform.localScale = Vector3.one;
            Root.SetActive(true);
        }
        // Progress since Enter was called; CheckTime also sets LastBool, which picks the branch
        // below.
        float Value = CheckTime(1);
        WaveSpeed = -0.15f;

        if (!LastBool)
        {
            // With Value 0.4, z is lerped to 0.4; past one second the else branch runs instead.
            Root.transform.localScale = Vector3.Lerp(new Vector3(Root.transform.localScale.x, Root.transform.localScale.y, 0), new Vector3(Root.transform.localScale.x, Root.transform.localScale.y, 1), Value);
            Color NewColor = Color.Lerp(Root.GetComponent<Renderer>().material.GetColor("_TintColor"), Color.white, Value);
            Root.GetComponent<Renderer>().material.SetColor("_TintColor", NewColor);
            Color NewColor2 = Color.Lerp(WaterTrailMat.GetColor("_TintColor"), Color.white, Value);
            WaterTrailMat.SetColor("_TintColor", NewColor2);
            WaterTrailUpdate();
        }
        else
        {
            Debug.Log("Enter  2  Excute");
            Root.GetComponent<Renderer>().material.SetColor("_TintColor", Color.white);
            WaterTrailMat.SetColor("_TintColor", Color.white);

            WaveValue = 0.5f;
            // From the next frame on, Update calls ExcuteUpdate.
            State = "Excute";
        }
    }
    public bool LastBool;
    /// <summary>
    /// Returns elapsed time divided by dur and sets LastBool once dur has elapsed: LastTime 2.0 and
    /// Time.time 2.4 give 0.4 and false, while 3.1 gives 1.1 and true.
    /// </summary>
    float CheckTime(float dur = 1)
    {
        if (Time.time - LastTime >= dur)
        {
            LastBool = true;
        }
        else
        {
            LastBool = false;
        }
        return (Time.time - LastTime) / dur;
    }
    /// <summary>
    /// Hides each source object and merges their shared meshes, baked with their world matrices,
    /// into one new "MCRoot" child that draws with the given material and has shadows off.
    /// </summary>
    GameObject Combine(Material m_ShareMaterial, List<GameObject> m_TargetRenderList)
    {
        List<MeshFilter> list_MeshFilters = new List<MeshFilter>();
        for (int i = 0; i < m_TargetRenderList.Count; i++)
        {
            list_MeshFilters.Add(m_TargetRenderList[i].GetComponent<MeshFilter>());
            m_TargetRenderList[i].gameObject.SetActive(false);
        }
        CombineInstance[] combine = new CombineInstance[list_MeshFilters.Count];
        for (int i = 0; i < list_MeshFilters.Count; i++)
        {
            combine[i].mesh = list_MeshFilters[i].sharedMesh;
            combine[i].transform = list_MeshFilters[i].transform.localToWorldMatrix;
        }
        GameObject nGO = new GameObject("MCRoot");
        nGO.AddComponent<MeshRenderer>().sharedMaterial = m_ShareMaterial;
        nGO.AddComponent<MeshFilter>().sharedMesh = new Mesh();
        nGO.GetComponent<MeshFilter>().sharedMesh.CombineMeshes(combine);
        nGO.GetComponent<MeshRenderer>().receiveShadows = false;
        nGO.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        nGO.transform.SetParent(transform);
        return nGO;
    }
}
