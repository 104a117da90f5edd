namespace AdmConfigurator.Models.Crypt {
  /// <summary>
  /// Примитивный симметричный шифратор
  /// </summary>
  internal interface ICryptService {
    /// <summary>
    /// Дешифровать строку
    /// </summary>
    /// <param name="input">Входная строка</param>
    /// <returns>Расшифрованная строка</returns>
    string DecryptString(string input);
  }
}
