/*
 * Stores cargo as nine counts indexed by the Good enum value, kept at or under capacity. Inc, Dec
 * and SetCount clamp to the free room or the stock held and report what they changed, and setting
 * a lower capacity trims the excess. GetPrice is a static pricing rule. OnEncode and OnDecode save
 * and restore the counts under "cargo".
 */
using UnityEngine;

public class Hold : MonoBehaviour {
  public int _capacity;
  public int[] items = new int [9];

  public static string GetName(Good good) {
    return System.Enum.GetName(typeof(Good), good);
  }


  public static int GetDivider(Good good) {
    if (good == Good.Knippel || good == Good.Carcass || good == Good.Bomb)
      return 1;
    else 
      return 10;
  }

  /// <summary>
  /// Three goods cost a base of 1000, 2000 or 10000, cut by 5% per charisma point; charisma 10
  /// gives 1000·0.95^10 ≈ 598. The others center on 30·g+30 and swing ±40% with a sine of position,
  /// widened by 1.05^charisma, then round up to a multiple of 10. For g=2 at the origin with
  /// charisma 0, that is 90+36·sin 2 ≈ 122.7, so 130.
  /// </summary>
  public static int GetPrice(int charisma, Good good, Vector3 pos) {
    if (good == Good.Knippel)
      return (int) (1000 * Mathf.Pow(0.95f, charisma));
    if (good == Good.Carcass)
      return (int) (2000 * Mathf.Pow(0.95f, charisma));
    if (good == Good.Bomb)
      return (int) (10000 * Mathf.Pow(0.95f, charisma));
    var g = ((int)good);
    var k0 = g * 30.0f + 30.0f;
    var k = k0 * 0.4f;
    var f = (pos.x + pos.y) / 800.0f;
    var s = Mathf.Sin(f + g);
    var p = k0 + k * s * Mathf.Pow(1.05f, charisma);
    var p2 = Mathf.CeilToInt((p / 10)) * 10;
    return p2;
  }

  public void Clear() {
    for (var g = 0; g < items.Length; g++)
      items[g] = 0;
  }

  public void OnEncode(Coder2 coder) {
    print(GetType() + " Encode");
    coder.EncodeArray("cargo", items);
  }

  public void OnDecode(Coder2 coder) {
    print(GetType() + " Decode");
    items = coder.DecodeArray<int>("cargo", new int[9]);
    items = convertGoods(items);
  }

  /// <summary>
  /// Copies into a fresh nine-slot array, so a saved array of another length is cut short or
  /// zero-filled.
  /// </summary>
  private int[] convertGoods(int[] source) {
    var g = new int[9];
    for (var s = 0; s < source.Length && s < g.Length; s++)
      g[s] = source[s];

    return g;
  }



  protected void Start() {
    CheckCapacity();
  }

  public int GetCount() {
    var r = 0;
    foreach (var f in items) 
      r += f;

    return r;
  }

  public float fullness {
    get { return 1.0f * GetCount() / capacity; }
  }

  public int capacity {
    get { return _capacity; } 
    set {
      _capacity = value; 
      CheckCapacity();
    }
  }

  /// <summary>
  /// Removes the excess starting from the lowest goods index. Capacity 10 with counts [4, 8] drops
  /// 2 from slot 0, leaving [2, 8].
  /// </summary>
  protected void CheckCapacity() {
    var g = GetCount() - capacity;
    if (g > 0) {
      for (var s = 0; s < items.Length; s++) {
        var f = Mathf.Min(items[s], g);
        g -= f;
        items[s] -= f;
        if (g == 0)
          break;
      }
    }
  }

  public int GetCount(Good good) {
    return items[(int)good];
  }

  public int SetCount(Good good, int value) {
    var g = GetCount(good);
    // The room for this good counts its own current amount as free.
    var s = capacity - GetCount() + g;
    items[(int)good] = Mathf.Max(0, Mathf.Min(s, value));
    return GetCount(good);
  }

  public int Inc(Good good, int value) {
    Assert.IsTrue(value >= 0);
    var g = capacity - GetCount();
    var s = Mathf.Min(g, value);
    items[(int)good] += s;
    return s;
  }

  public int Dec(Good good, int value) {
    print("dec " + value);
    Assert.IsTrue(value >= 0);
    var g = GetCount(good);
    var s = Mathf.Min(g, value);
    items[(int)good] -= s;
    return s;
  }

  public void Trade(Good good, int delta, ref int moneys) {

  }

  public void Garbage(Good good, int delta) {
    Assert.IsTrue(delta < 0);
    Dec(good, -delta);
  }

}
