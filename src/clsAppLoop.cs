/*
 * Runs a polling state machine. On each pass it calls the handler delegate for the current
 * AppState, and a handler moves the machine on by assigning AppState. Every delegate, including
 * Background10Hz, must be set before StartLoop, because each one is invoked without a null check.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TagState_v1
{
    internal class clsAppLoop
    {
        private E_AppState appState = E_AppState.init;
        public E_AppState AppState
        {
            get { return appState; }
            set { appState = value; }
        }
        public E_AppState AppStateLast { get; set; }

        public System.Action InitF { get; set; }
        public System.Action StartF { get; set; }
        public System.Action StandbyF { get; set; }
        public System.Action ConnectF { get; set; }
        public System.Action RunF { get; set; }
        public System.Action StopF { get; set; }
        public System.Action ExitF { get; set; }
        public System.Action StateChangeF { get; set; }
        public Func<Task<int>> Background10Hz { get; set; }


        public List<int> ErrLog = new List<int>();
        public bool ErrNew = false;


        /// <summary>
        /// Being async void, it returns to the caller at the first await and keeps looping
        /// afterwards, leaving the caller no task to await.
        /// </summary>
        public async void StartLoop()
        {
            AppState = E_AppState.init;
            AppStateLast = E_AppState.init;
            StateChangeF();

            // The background task is started once and never awaited here.
            Task<int> tBack = Background10Hz();

            for (; ; )
            {
                AppStateLast = AppState;                  // state before this pass's handler
                switch (AppState)
                {
                    case E_AppState.init: InitF(); break;          //初期化プロシージャ
                    case E_AppState.start: StartF(); break;
                    case E_AppState.standby: StandbyF(); break;
                    case E_AppState.connect: ConnectF(); break;
                    case E_AppState.run: RunF(); break;
                    case E_AppState.stop: StopF(); break;
                    case E_AppState.exit: ExitF(); break;
                }

                // 状態変更イベント
                if (appState == E_AppState.exit) break;
                if (AppState != AppStateLast) StateChangeF();

                await Task.Delay(10);
            }
        }
    }
}
