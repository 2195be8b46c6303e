/// <summary>
/// Three states, Descending, Ramping and Ascending, numbered 0, 1 and 2 by default.
/// </summary>
public enum SkateMoveState { Descending, Ramping, Ascending }
