/// <summary>
/// Lists task kinds valued pass 0, push 1 and crash 2; achievmentType uses pass 1, crash 2 and push
/// 3.
/// </summary>
public enum taskType { pass, push, crash }
