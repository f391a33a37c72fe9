// Stand-in for PostEffectsBase, the base of Unity's Standard Assets image effects (C#); plain, as nothing is rendered here.
using UnityEngine;

public class PostEffectsBaseC : MonoBehaviour
{
    protected bool isSupported = true;

    public virtual bool CheckResources()
    {
        return isSupported;
    }

    protected bool CheckSupport(bool needDepth)
    {
        isSupported = true;
        return isSupported;
    }

    protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
    {
        if (s == null)
        {
            Debug.Log("Missing shader in " + ToString());
            enabled = false;
            return null;
        }
        if (m2Create != null && m2Create.shader == s)
            return m2Create;
        return new Material(s);
    }

    protected void ReportAutoDisable()
    {
        Debug.Log("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
    }
}
