/*
 * Reports progress of a long operation through title and message text, plus a value meant to lie
 * between Minimum and Maximum.
 */
namespace AdmConfigurator.MVVM.Dialogs
{
    internal interface IProgressReporter
    {
        double Minimum { get; set; }
        double Maximum { get; set; }
        void SetTitle(string title);
        void SetMessage(string message);
        void SetProgress(double progressValue);
    }
}
