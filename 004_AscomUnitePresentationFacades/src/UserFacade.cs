namespace Ascom.Unite.Presentation.Facades
{
	/// <summary> Gives access to the user facade depending on the modality </summary>
	public class UserFacade
	{
		private static IUserFacade instance;
		public static IUserFacade Instance
		{
			// Created lazily on first read; the setter replaces it for every later caller.
			get => instance ?? (instance = new UserFacadeWeb());
			set => instance = value;
		}
	}
}
