/*
 * Keeps at most one progress window open at a time. Start first closes any existing window through
 * End, then shows a new one with the given text, or the default window when text is null or blank.
 * End logs any exception thrown by Close and still clears the reference, so a later Start is never
 * blocked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MarinerSetup.Views.StandardViews
{
    /// <summary>
    /// Формирует диалог с информацией о ходе выполнения задачи
    /// </summary>
    public static class ProgressMessage
    {
        private static ProgressView _view;

        public static void Start(string text = null)
        {
            End();
            _view = string.IsNullOrWhiteSpace(text) ? new ProgressView() : new ProgressView(text);
            _view.Show();
        }

        public static void End()
        {
            if (_view != null)
            {
                try
                {
                    _view.Close();
                }
                catch (Exception ex)
                {
                    BaseLib.AppManager.WriteLog(ex, "ProgressView closed with EXCEPTION!!!.");
                }
                _view = null;
            }
        }
    }
}
