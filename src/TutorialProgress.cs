/// <summary>
/// Tutorial stages in order, 0–3; each name's number prefix equals its value.
/// </summary>
public enum TutorialProgress
{
	t0_None = 0,
	t1_MissionFinished = 1,
	t2_GiftResolved = 2,
	t3_BlockingTutorialsDone = 3,
}
