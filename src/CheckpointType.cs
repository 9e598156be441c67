/// <summary>
/// What driving into a Checkpoint does: offer a race, start it, count, or finish it.
/// </summary>
public enum CheckpointType {
	ChooseRace,
	StartLine,
	Checkpoint,
	FinishLine
}
