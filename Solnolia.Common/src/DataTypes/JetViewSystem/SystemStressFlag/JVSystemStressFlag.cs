namespace Solnolia.Common.DataTypes.JetViewSystem.SystemStressFlag
{
    /// <summary>
    /// The process-wide switch of the stress test mode: while it is set, the workspace repeats
    /// some actions many times. Every instance reads and writes the same flag.
    /// </summary>
    public class JVSystemStressFlag : IJVSystemStressFlag
    {
        private static volatile bool _stressFlag;

        public bool GetStressFlag()
        {
            return _stressFlag;
        }

        public void SetStressFlag(bool value)
        {
            _stressFlag = value;
        }
    }
}
