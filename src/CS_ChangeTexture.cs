/*
 * Loads a texture by name and applies it to every material on the renderer at the next Update. It
 * can first replace the material with a vinyl one that carries a normal map.
 */
using UnityEngine;
public class CS_ChangeTexture : MonoBehaviour
{
    private Texture pTexture;

    void Start()
    {
    }

    void Update()
    {
        if (pTexture != null)
        {
            // The pending texture is applied once to each material slot and then cleared, so later
            // frames do nothing.
            for (int i = 0; i < gameObject.GetComponent<Renderer>().materials.Length; i++)
            {
                Material mat = gameObject.GetComponent<Renderer>().materials[i];
                if (mat.mainTexture != null)
                {
                    mat.mainTexture = null;
                }
                mat.mainTexture = pTexture;
            }
            pTexture = null;
        }
    }

    public void SetTexture(string theTexturePath, string theNormalPath)
    {
        string path;
        // When a normal-map name is given, the material is replaced with the mtr_vinyl resource
        // and given that bump map plus fixed gloss and metallic values. An empty name keeps the
        // current material.
        if (theNormalPath != string.Empty)
        {
            //1画像が変わったときに影響が出そうだから一応マテリアルから新規で作りなおしてるゾ
            Material mat = (Material)Resources.Load("mtr_vinyl", typeof(Material));
            gameObject.GetComponent<Renderer>().material = mat;
            path = "Texture/normal/" + theNormalPath;
            Texture tex = (Texture)Resources.Load(path, typeof(Texture));
            gameObject.GetComponent<Renderer>().material.SetTexture("_BumpMap", tex);
            gameObject.GetComponent<Renderer>().material.SetFloat("_Glossiness", 0.6f);
            gameObject.GetComponent<Renderer>().material.SetFloat("_Metallic", 0.1f);
        }
        // A texture is still pending only if SetTexture runs twice before Update applies the first
        // one; that unapplied texture is unloaded.
        if (pTexture != null)
        {
            Resources.UnloadAsset(pTexture);
            pTexture = null;
            print("ChangeTexture:テクスチャをアンロードしましたよん。通常ここには来ないはず");
        }
        //とくに使われてないテクスチャをアンロード
        Resources.UnloadUnusedAssets();
        path = "Texture/" + theTexturePath;
        //テクスチャのロード
        pTexture = (Texture)Resources.Load(path, typeof(Texture));
    }

    void OnDestroy()
    {
        Resources.UnloadAsset(pTexture);
        pTexture = null;
    }
}
