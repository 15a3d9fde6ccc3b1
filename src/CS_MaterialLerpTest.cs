/*
 * Blends the renderer's material back and forth between two materials, starting from the first
 * one, which Start assigns.
 */
using UnityEngine;

public class CS_MaterialLerpTest : MonoBehaviour {

  public Material material1;
  public Material material2;
  public Renderer rend;
  public float duration = 2.0f; //０～１のｆｌｏａｔの共通変数を作り、ＰｉｎｇＰｏｎｇによって値を変動させる

  void Start () {
    rend = GetComponent<Renderer>();

    rend.material = material1;

  }

  /// <summary>
  /// With duration 2 and time 3, PingPong gives 1, so the factor is 0.5; the factor rises from 0 to
  /// 1 and back every 4 seconds.
  /// </summary>
  void Update () {
    //共通変数をＬＥＲＰに渡す
    float lerp = Mathf.PingPong (Time.time, duration) / duration;
    //タイムのＰｉｎｇＰｏｎｇによって０～１の値が変動
    rend.material.Lerp(material1, material2, lerp);

  }
}
