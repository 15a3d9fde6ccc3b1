/*
 * Declares a leaderboard ID constant and a plain struct that groups one prize's numeric and string
 * fields, such as price, size range and crown range.
 */
using UnityEngine;

public static class GPGSIds {
    public const string leaderboard_challenge_mode = "YOUR_LEADERBOARD_ID";
}

public struct Prize {
  public int index;
  public int id;

  public int kind;
  public string texture;
  public int style;
  public string prefab;
  public int size;
  public int price;
  public int rarelity;
  public int own;
  public int size_max;
  public int size_min;
  public int crown_max;
  public int crown_min;
}
