/*
 * Runs compilation for one shared instance in the background and reports the outcome through
 * JvsCallback. DoExecute cancels any earlier run, builds a Compiler for the project file and
 * starts its StartCompiling on a task. The task's continuation, HandleCompileResult, clears the
 * run state and logs abortion or completion. CompilerTask and CancelToken are shared between the
 * caller's thread and that continuation, so they are swapped under _gate. GetMacroExternVars works
 * separately on a cached Compiler, with warning and error output muted for the call.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using System.Diagnostics;

using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVWorkspace;

namespace Solnolia.JVERCompilerDotNet
{
    public class JverCompiler
    {
        #region Properties

        /// <summary>
        /// Guards creation and reset of the shared instance across threads.
        /// </summary>
        private static readonly Object StaticGate = new Object();
        private static JverCompiler _instance;

        /// <summary>
        /// Created on first access; the lock makes concurrent first calls get the same object.
        /// </summary>
        public static JverCompiler Instance
        {
            get
            {
                lock (StaticGate)
                {
                    if (_instance == null)
                    {
                        _instance = new JverCompiler();
                    }
                    return _instance;
                }
            }
        }

        public JvsCallback JvsCallback { get; set; }

        /// <summary>
        /// The current background run and its cancellation source; both are null when no run is
        /// tracked.
        /// </summary>
        private Task CompilerTask { get; set; }
        private CancellationTokenSource CancelToken { get; set; }
        private readonly Object _gate = new Object();

        /// <summary>
        /// Reused by GetMacroExternVars while the project GUID stays the same, and replaced when it
        /// differs.
        /// </summary>
        protected Compiler m_ExternVarsCompiler;
        #endregion

        private JverCompiler()
        {
            this.JvsCallback = new JvsCallback();
        }

        /// <summary>
        /// Detaches the shared instance only if it is this one, so a later Instance call builds a
        /// fresh object. It then cancels any run and drops the callback.
        /// </summary>
        public void Dispose()
        {
            lock (StaticGate)
            {
                if (ReferenceEquals(this, _instance))
                {
                    _instance = null;
                }
            }
            this.AbortCompiling();
            this.JvsCallback = null;
        }

        public void AbortCompiling()
        {
            if (this.CancelToken != null)
            {
                this.CancelToken.Cancel();
            }
        }

        /// <summary>
        /// True only while a tracked task has reached none of its final states.
        /// </summary>
        public bool IsRunning()
        {
            lock (this._gate)
            {
                if (this.CompilerTask == null)
                {
                    return false;
                }
                return !this.CompilerTask.IsCanceled && !this.CompilerTask.IsFaulted && !this.CompilerTask.IsCompleted;
            }
        }

        /// <summary>
        /// Does nothing until a host callback is wrapped, since every result is reported through
        /// it.
        /// </summary>
        public void DoExecute(Guid guidProject)
        {
            if (this.JvsCallback.WrappedCallback == null) return;

            string sProjectPath = JVWorkspace.Model.Instance.GetPathFromGuid(guidProject);
            // The previous run is cancelled before the path check, so even a call for a missing
            // project file stops it.
            this.AbortCompiling();
            if (String.IsNullOrWhiteSpace(sProjectPath) || !File.Exists(sProjectPath))
            {
                return;
            }
            // Each run gets a new token source. The old one stays with its task, whose
            // continuation clears the fields only if they still belong to it.
            lock (this._gate)
            {
                this.CancelToken = new CancellationTokenSource();
                TaskFactory taskFactory = Task.Factory;
                Compiler compiler = new Compiler(guidProject);
                compiler.JverCompiler = this;
                compiler.ProjectFilePath = sProjectPath;
                compiler.CancelToken = this.CancelToken;
                this.CompilerTask = taskFactory.StartNew(compiler.StartCompiling, this.CancelToken.Token);
            }
            // Attached outside the lock; if the task has already finished, the continuation still
            // runs.
            this.CompilerTask.ContinueWith(HandleCompileResult);
        }

        public string GetMacroExternVars(Guid guidProject, string sXmlMacroDocContent)
        {
            // Muted so that extern-var extraction emits no build diagnostics. Both flags are
            // restored below even after a swallowed exception, which leaves the result empty.
            WarningLogger.SuppressOutput = true;
            ErrorLogger.SuppressOutput = true;

            string content = "";
            try
            {
                if (m_ExternVarsCompiler == null || !m_ExternVarsCompiler.ProjectMgr.GuidProject.Equals(guidProject))
                {
                    string filePathName = JVWorkspace.Model.Instance.GetProjectPath(guidProject);
                    m_ExternVarsCompiler = new Compiler(guidProject);
                    m_ExternVarsCompiler.JverCompiler = this;
                    m_ExternVarsCompiler.ProjectFilePath = filePathName;
                }
                content = m_ExternVarsCompiler.GetMacroExternVars(sXmlMacroDocContent);
            }
            catch
            {
            }

            WarningLogger.SuppressOutput = false;
            ErrorLogger.SuppressOutput = false;

            return content;
        }

        private void HandleCompileResult(Task compilerTask)
        {
            lock (this._gate)
            {
                // A continuation of a superseded run must not clear the state of the newer run
                // that DoExecute started.
                if (ReferenceEquals(compilerTask, this.CompilerTask))
                {
                    this.CompilerTask = null;
                    this.CancelToken = null;
                }
            }

            // A faulted task logs neither message; its exceptions are only traced below.
            if (compilerTask.IsCanceled)
            {
                this.JvsCallback.LogInfo(LogInfoType.InfoAbortion, "", 0);
            }
            else if (!compilerTask.IsFaulted && compilerTask.IsCompleted)
            {
                this.JvsCallback.LogInfo(LogInfoType.InfoFinished, "", 0);
            }


            try
            {
                // Waiting with a zero timeout on a finished task rethrows its fault or
                // cancellation as an AggregateException, which is traced rather than propagated.
                compilerTask.Wait(0);
            }
            catch (AggregateException e)
            {
                foreach (var error in e.InnerExceptions)
                {
                    System.Diagnostics.Trace.WriteLine(error);
                }
            }
            finally
            {
                compilerTask.Dispose();
            }
        }

    }
}
