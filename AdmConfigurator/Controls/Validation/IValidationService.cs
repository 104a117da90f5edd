namespace AdmConfigurator.Controls.Validation
{
	/// <summary>
	/// Сервис, обеспечивающий взаимодействие с управляющими элементами, поддерживающими валидацию.
	/// </summary>
	internal interface IValidationService
	{
		/// <summary>
		/// Проверить корректность пользовательского ввода.
		/// </summary>
		/// <returns>Возвращает true, если пользовательский ввод корректен.</returns>
		bool ValidateUserInput();
	}
}
