/// <summary>
/// Serializable enums for character movement states and the modes for carrying movement into a
/// jump.
/// </summary>
[System.Serializable]
public enum CharacterState : int {
  Idle = 0,
  Walking = 1,
  Trotting = 2,
  Running = 3,
  Jumping = 4,
}

[System.Serializable]
public enum MovementTransferOnJump : int {
  None = 0,
  InitTransfer = 1,
  PermaTransfer = 2,
  PermaLocked = 3,
}
