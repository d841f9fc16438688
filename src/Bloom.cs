/// <summary>
/// Serializable integer enums of option values for a bloom and lens flare effect, each member with
/// an explicit value.
/// </summary>
[System.Serializable]
public enum LensflareStyle34 : int {
  Ghosting = 0,
  Anamorphic = 1,
  Combined = 2,
}

[System.Serializable]
public enum TweakMode34 : int {
  Basic = 0,
  Complex = 1,
}

[System.Serializable]
public enum HDRBloomMode : int {
  Auto = 0,
  On = 1,
  Off = 2,
}

[System.Serializable]
public enum BloomScreenBlendMode : int {
  Screen = 0,
  Add = 1,
}
