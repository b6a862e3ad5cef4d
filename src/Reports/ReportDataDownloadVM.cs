/*
 * Drives an overlay that fetches the rows of one report and hands them once to a caller-supplied
 * callback, together with a flag saying whether the service connection failed. The constructor
 * works out whether the request's location falls in the local tool scope. Execute is reached
 * through Activate and combines that scope with the report type and GUI type to choose a direct
 * ReportFactory call or a streamed pull from the service, then runs it on a background task. A
 * user cancel and the background task race to deliver a result; InvokeCallback lets only the first
 * through, and both paths end in OnFinished.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using GuiShared;
using System.Windows.Input;
using Common;
using Database;
using ToolControl.Database;
using ToolControl.Database.Getters;
using ToolControl.Database.Update;
using ToolControlGUI.Shared;
using ToolControlReports;
using ToolControlSystem;
using ToolControlSystem.Enums;
using ToolControlSystem.Helpers;
using ToolControlSystem.Interfaces;
using ToolControlSystem.ServiceInterface.StreamHelpers;
using ToolControlSystem.Wcf;

namespace ToolControlGUI.Reports
{
    /// <summary>
    /// This class is used to download report content and to ensure that any report request being handled by a ServiceHost can return a failure response. 
    /// </summary>
    public class ReportDataDownloadVM : AbstractOverlayVM
    {
        /// <summary>
        /// Cleared after its first call, so the background result and a user cancel cannot both
        /// reach the caller.
        /// </summary>
        private Action<List<string[]>, bool> mCallback;
        private readonly WcfReportRequestData mRequest;
        private readonly AbstractReport mReport;
        private readonly bool mInLocalToolScope;
        /// <summary>
        /// Set by either launch method, so LaunchIfNotAlready can skip a second launch.
        /// </summary>
        private bool mWasLaunched;
        /// <summary>
        /// Guards Execute so that a repeated activation does not start another download.
        /// </summary>
        private bool mExecuteStarted;
        /// <summary>
        /// Set by OnFinished. A later Activate then closes the overlay instead of executing, and
        /// ReportServiceGetter uses it to swallow errors that arrive after a cancel.
        /// </summary>
        private bool mIsFinished;
        /// <summary>
        /// Passed as the callback's second argument. It is set when there is no stream interface or
        /// the service ping fails, and a cancel resets it.
        /// </summary>
        private bool mServiceConnectionFailure;

        public ICommand CancelCommand { get; }

        //locks
        private readonly object mLaunchLock = new object();
        private readonly object mExecuteStartedLock = new object();
        private readonly object mFinishedLock = new object();
        private readonly object mCallbackLock = new object();

        /// <summary>
        /// The report argument is needed only when the request carries no XML string and the
        /// service path is taken; without it ReportServiceGetter throws. When the GUI type has no
        /// device DB, mInLocalToolScope stays false, which sends every tool-scoped report type to
        /// the service.
        /// </summary>
        public ReportDataDownloadVM(WcfReportRequestData request, IDisplayManagerInfo info, Action<List<string[]>, bool> callback, AbstractReport report = null)
            : base(info, 0, null)
        {
            mCallback = callback;
            mRequest = request;
            mReport = report;

            // Cancel
            CancelCommand = new AdvancedCommand(
                info.ErrorHandlerFactory,
                ConditionLocations.Cla_ReportFactoryGetReportsInfo_Cancel,
                HandlerType.User)
            {
                CanExecuteDelegate = x => true,
                ExecuteDelegate = x => Canceled(),
            };

            if (info.GuiType.HasDeviceDb())
            {
                using (var conn = DalFactory.GetDbConnection(info.DbConnectionString))
                {
                    conn.Open();

                    var getter = new WcfDeviceGetter(conn);
                    var localDevice = new DeviceParametersDb(conn).GetDeviceParameters();
                    // The local device's serial number is the key for its node, and that node's
                    // inventory location anchors the scope check.
                    var localNode = getter.GetByPrimaryKey(localDevice.SerialNumber);

                    // 1. Check if the current location is the same as our local instance
                    if (request.CurrentLocationId == localNode.InventoryLocationId)
                        mInLocalToolScope = true;
                    else
                    {
                        // 2. Check if the current location is part of our tool scope
                        mInLocalToolScope = new LocationTreeDb(conn).IsDescendant(
                            new WcfIdRelation { Id1 = localNode.InventoryLocationId, Id2 = request.CurrentLocationId });
                    }
                }
            }
        }


        /// <summary>
        /// The check and the set happen under one lock, so of several concurrent callers only the
        /// first reaches Launch.
        /// </summary>
        public void LaunchIfNotAlready()
        {
            lock (mLaunchLock)
            {
                if (mWasLaunched)
                    return;

                mWasLaunched = true;
            }

            Launch();
        }


        /// <summary>
        /// Also sets the flag, so after a direct Launch call any later LaunchIfNotAlready call does
        /// nothing.
        /// </summary>
        public override void Launch()
        {
            lock (mLaunchLock)
                mWasLaunched = true;

            base.Launch();
        }


        /// <summary>
        /// If the download has already finished, for example after a cancel, the overlay is closed
        /// with an Error finish type on a background task and no download starts. Otherwise the
        /// download begins before the base activation runs.
        /// </summary>
        public override void Activate()
        {
            lock (mFinishedLock)
            {
                if (mIsFinished)
                {
                    ThreadHelper.BackgroundTaskWithExceptionLoggingAsync(() =>
                    {
                        HardCancel(OverlayFinishTypes.Error);
                    });
                    return;
                }
            }

            Execute();
            base.Activate();
        }


        /// <summary>
        /// Runs at most once per instance. Example: a ToolLifeStatus request on a non-FWC GUI whose
        /// location is in scope goes to ReportFactory.GetReportData. The same request out of scope,
        /// or any InventoryDetails request, goes to the service.
        /// </summary>
        public void Execute()
        {
            lock (mExecuteStartedLock)
            {
                if (mExecuteStarted)
                    return;

                mExecuteStarted = true;
            }

            if (RequestSupportsLocalDbAccess(mRequest.ReportType, Info.GuiType, mInLocalToolScope))
            {
                GetReportInBackground(
                    ConditionLocations.Cla_ReportDataDownloadVM_Execute,
                    () => ReportFactory.GetReportData(mRequest, mReport));
                return;
            }

            GetReportInBackground(ConditionLocations.Cla_ReportDataDownloadVM_Execute_Service, ReportServiceGetter);
            return;

            
            // Shared by both paths. The getter's result, or null on failure, is passed to
            // InvokeCallback, and OnFinished runs in every case.
            void GetReportInBackground(ConditionLocations location, Func<List<string[]>> reportGetter)
            {
                Log.Write($"{location}: Request for Id={mRequest.ReportId}");

                ThreadHelper.BackgroundTaskWithDisplayHandler(location, Info, () =>
                {
                    try
                    {
                        var reportData = reportGetter();
                        InvokeCallback(reportData);
                    }
                    catch(Exception)
                    {
                        InvokeCallback(null); // pass null so that the UI does not get locked up.
                        // Rethrown after the callback so the display handler still sees and
                        // reports the error.
                        throw;
                    }
                    finally
                    {
                        OnFinished();
                    }
                });
            }
        }


        /// <summary>
        /// The flag is set under the lock that Activate checks, and only then does the base
        /// handling run.
        /// </summary>
        protected override void OnFinished()
        {
            lock (mFinishedLock)
                mIsFinished = true;

            base.OnFinished();
        }


        /// <summary>
        /// Public and static, so it can be queried without an instance. Tool-scoped types go local
        /// only outside FWC and inside the tool scope. PartCatalog and PrintComponentType always go
        /// local, the listed service-only types never do, and any other type throws
        /// NotImplementedException naming the type.
        /// </summary>
        public static bool RequestSupportsLocalDbAccess(ReportTypes reportType, GuiTypes guiType, bool localToolScopeIsOk)
        {
            switch (reportType)
            {
                case ReportTypes.ToolHistory:
                case ReportTypes.ToolLifeStatus:
                case ReportTypes.MasterToolConfigurations:
                case ReportTypes.SubToolReport:
                case ReportTypes.ActiveAssemblyReport:
                case ReportTypes.ShowComponentConnection:
                    return guiType != GuiTypes.FWC && localToolScopeIsOk; // Hack: If this is a FWC, some data is not copied to Vision, so always pass FWC requests to the Service.
                case ReportTypes.PartCatalog:
                case ReportTypes.PrintComponentType:
                    return true;                
                case ReportTypes.EventConversion:
                case ReportTypes.MasterToolReport:
                case ReportTypes.InventoryValueHistory:
                case ReportTypes.ComponentGuiStatus:
                case ReportTypes.SetupLanguages:
                case ReportTypes.InventoryDetails:
                    return false;
                default:
                    throw new NotImplementedException($"{reportType}");
            }
        }


        /// <summary>
        /// Returns null instead of throwing in two cases: when there is no stream interface, and
        /// when an error arrives after the overlay has already finished.
        /// </summary>
        private List<string[]> ReportServiceGetter()
        {
            Log.Write($"Starting download report data from service for Id={mRequest.ReportId}");

            List<string[]> result = null;

            // Not using xmlstring so produce it here
            if (mRequest.ReportXmlString == null)
            {
                if (mReport == null)
                    throw new ToolControlException(new ConditionInfo(ConditionCodes.ReportColumnOrderIsNull, ConditionLocations.Cla_ReportDataDownloadVM_ReportServiceGetter, nameof(mReport)));

                // Stored on the request, so a later call with the same request reuses the
                // serialized nodes.
                mRequest.ReportXmlString = mReport.DataContractSerializeReportNodes();
            }

            try
            {
                Info.ServiceWrapper.TryServiceOp_Exception(ConditionLocations.Cla_ReportDataDownloadVM_ReportServiceGetter, () =>
                {
                    if (Info.StreamInterface != null)
                    {
                        // Cleared before the pull, so a successful download reports no connection
                        // failure.
                        mServiceConnectionFailure = false;
                        using (var stream = Info.StreamInterface.PullSectionReportData(mRequest, Info.StreamToken))
                        {
                            var receiver = new StreamReceiver(Info.ServiceInfo);
                            // The stream is disposed when the using block ends, so all rows must
                            // be extracted inside it.
                            result = receiver.ExtractData<List<string[]>>(stream);
                        }

                        Log.Write($"Completed download of report data from service for Id={mRequest.ReportId}");
                    }
                    else
                    {
                        Log.Write(Log.Type.Warning, "No service connection");
                        mServiceConnectionFailure = true;
                    }
                });
            }
            catch(Exception exc)
            {
                // Only a ServicePingFailed condition counts as a connection failure; any other
                // error leaves the flag as it was.
                if (exc is ToolControlException tcexc && tcexc.Condition.Condition == ConditionCodes.ServicePingFailed)
                    mServiceConnectionFailure = true;

                Log.Write($"Request for data for report Id={mRequest.ReportId} failed.");

                // Once a cancel has finished the overlay, the error is only logged and null is
                // returned, because the cancel has already sent null to the callback.
                if (mIsFinished)
                {
                    // Let cancel handle the return.
                }
                else
                    throw; // report home
            }

            return result;
        }


        /// <summary>
        /// Resetting the flag lets the cancel's null result reach the caller as a cancel rather
        /// than a connection failure. The callback is then cleared, so a download still running in
        /// the background can no longer deliver its data.
        /// </summary>
        private void Canceled()
        {
            Log.Write($"User canceled report. ReportId={mRequest.ReportId}");
            mServiceConnectionFailure = false; // back to original state
            InvokeCallback(null);
            OnFinished();
        }


        /// <summary>
        /// The lock makes the check, call and clear a single step. At most one of the competing
        /// paths invokes the callback, and every later call does nothing.
        /// </summary>
        private void InvokeCallback(List<string[]> reportData)
        {
            lock (mCallbackLock)
            {
                mCallback?.Invoke(reportData, mServiceConnectionFailure);
                mCallback = null;
            }
        }
    }
}
