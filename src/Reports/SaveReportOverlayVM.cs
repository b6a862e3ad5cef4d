/*
 * Backs an overlay that asks for a name and description before a report is saved, and returns the
 * answer through a callback.
 */
using System;
using System.Windows.Input;
using GuiShared;
using ToolControlGUI.Shared;
using ToolControlReports;
using ToolControlSystem.Enums;

namespace ToolControlGUI.Reports
{
    public class SaveReportOverlayVM : AbstractOverlayVM
    {
        private readonly Action<SaveReportData> mCallback;

        public SaveReportOverlayVM(IDisplayManagerInfo info, Action<SaveReportData> callback)
            : base(info, 0, null)
        {
            mCallback = callback;

            // The command parameter must be a bool: true means save, false means dismiss.
            AnswerCommand = new AdvancedCommand(
                info.ErrorHandlerFactory,
                ConditionLocations.Cla_SaveReportOverlayVM_AnswerCommand,
                HandlerType.User, 
                true)
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => Answered((bool)x),
            };
        }

        public ICommand AnswerCommand { get; }

        private string mReportName;
        /// <summary>
        /// Raises a change notification only when the value actually differs; ReportDescription
        /// below follows the same pattern.
        /// </summary>
        public string ReportName
        {
            get => mReportName;
            set
            {
                if (value != mReportName)
                {
                    mReportName = value;
                    OnPropertyChanged(nameof(ReportName));
                }
            }
        }

        private string mReportDescription;
        public string ReportDescription
        {
            get => mReportDescription;
            set
            {
                if (value != mReportDescription)
                {
                    mReportDescription = value;
                    OnPropertyChanged(nameof(ReportDescription));
                }
            }
        }

        /// <summary>
        /// A save with an empty name or description returns without finishing or calling back.
        /// Otherwise the overlay finishes first, and then the callback receives the entered values,
        /// or null when the user declined.
        /// </summary>
        private void Answered(bool saveReport)
        {
            if (saveReport)
            {
                if (String.IsNullOrEmpty(ReportName) || String.IsNullOrEmpty(ReportDescription))
                    return;
            }

            OnFinished();

            mCallback?.Invoke(
                saveReport
                    ? new SaveReportData
                    {
                        ReportName = ReportName,
                        ReportDescription = ReportDescription
                    }
                    : null);
        }
    }
}
