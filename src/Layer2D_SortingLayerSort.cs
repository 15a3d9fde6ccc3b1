/*
 * Pushes a serialized sorting layer name and order onto every Renderer on this GameObject, both in
 * play mode and in the editor. Awake and OnValidate send the serialized fields through the
 * property setters, which store each value and update every renderer.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent (typeof (Renderer))]
public class SortingLayer : MonoBehaviour
{
  [SerializeField, SortingLayer] private string layerName = "Default";
  [SerializeField] private int              orderInLayer;
  
  private Renderer _renderer;
  
  
  void Awake ()
  {
    LayerName    = layerName;
    OrderInLayer = orderInLayer;
  }
  
  void OnValidate()
  {
    LayerName    = layerName;
    OrderInLayer = orderInLayer;
  }

  public string LayerName
  {
    get { return layerName; }
    set
    {
      layerName = value;
      
      // GetComponents reads renderers on this GameObject only, not on its children.
      Renderer[] childrenRenderer = GetComponents<Renderer>();
      
      foreach(Renderer renderer in childrenRenderer)
      {
        renderer.sortingLayerName = layerName;
      }
    }
  }

  public int OrderInLayer
  {
    get { return orderInLayer; }
    set
    {
      orderInLayer = value;
      
      Renderer[] childrenRenderer = GetComponents<Renderer>();
      
      foreach(Renderer renderer in childrenRenderer)
      {
        renderer.sortingOrder = orderInLayer;
      }
    }
  }
}

class SortingLayerAttribute : PropertyAttribute 
{
}
