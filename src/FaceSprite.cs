/// <summary>
/// Eight face expressions numbered 0–7, each name lowercase with a face prefix.
/// </summary>
public enum FaceSprite
{
	faceCheered = 0,
	faceDispleased = 1,
	faceGiveUp = 2,
	faceSarcastic = 3,
	faceSpeachless = 4,
	faceTriumph = 5,
	faceUnsure = 6,
	faceWorried = 7,
}
