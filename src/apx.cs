/*
 * Keeps one off, run or stop state for each calling method in a shared concurrent dictionary,
 * keyed by the caller's member name. funcState advances that state one step and reports whether
 * the caller had called it before, while getFuncState and setFuncState read or overwrite the entry
 * directly.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace TagState_v1
{
    public static class apx
    {
        #region fields-------------------------------------

        static public ConcurrentDictionary<string, E_FuncState> FuncState = new ConcurrentDictionary<string, E_FuncState>();
        public enum E_FuncState {off, run, stop}; //ステートマシン
        #endregion

        #region functions----------------------------------
        /// <summary>
        /// For a caller named Foo, the first call finds off, stores run and returns false. The
        /// second call finds run, stores stop and returns true. Every later call stays at stop and
        /// returns true.
        /// </summary>
        public static bool funcState([CallerMemberName] string name = "")
        {
            E_FuncState r = getFuncState(name);
            E_FuncState s = r;

            switch (r)
            {
                case E_FuncState.off:    s = E_FuncState.run;    break;
                case E_FuncState.run:    s = E_FuncState.stop;  break;
                case E_FuncState.stop:     s = r;                  break;
            }

            setFuncState(s, name);
            return (r != E_FuncState.off ? true : false) ;
        }
        public static E_FuncState getFuncState([CallerMemberName] string name = "")
        {
            return FuncState.GetOrAdd(name, E_FuncState.off);
        }
        /// <summary>
        /// Called with no state argument, it resets the caller to off, so the caller's next
        /// funcState returns false again.
        /// </summary>
        public static void setFuncState(E_FuncState state = E_FuncState.off, [CallerMemberName] string name = "")
        {
            FuncState.AddOrUpdate(name, state, (k, v) => state);
        }
        #endregion
    }
}
