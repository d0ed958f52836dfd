
/// <summary>
/// The game types; each name is also the game scene's name and the key its progress is saved under.
/// </summary>
public class Constants {

	public enum gameTypes { ClassicGame, ComplexGame, InTimeGame, EasyPickGame, PractiseGame }

}
