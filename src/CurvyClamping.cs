/// <summary>
/// Chooses how positions past a path's ends are handled: clamp, loop or ping-pong.
/// </summary>
public enum CurvyClamping
{
	Clamp,
	Loop,
	PingPong
}
