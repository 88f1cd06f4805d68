using Sydefen.Definitions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Sydefen.Utils.TaskManagment
{
    /// <summary>
    /// Runs at most one background task at a time; starting a new one cancels the running one and
    /// waits for it to end first.
    /// </summary>
    public class SingleTaskManager : IDisposable
    {
        private Task _currentTask = Task.CompletedTask;
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private bool _disposed = false;

        /// <summary>
        /// Startet eine neue Task, wenn keine Task läuft.
        /// Eine bestehende Task wird gestoppt und die neue gestartet.
        /// </summary>
        /// <param name="taskAction">Die Aktion, die als Task ausgeführt werden soll.</param>
        public async void StartTask(Func<CancellationToken, Task> taskAction)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(SingleTaskManager));
            }

            // The semaphore makes cancel-and-replace one step, so two starts cannot both see a
            // finished task and run together.
            await _semaphore.WaitAsync();
            try
            {
                // Falls eine Task läuft, sie abbrechen
                if (!_currentTask.IsCompleted)
                {
                    _cancellationTokenSource.Cancel(); // Abbruchsignal senden

                    try
                    {
                        // Other exceptions from the old task are only logged, so the new task
                        // still starts.
                        await _currentTask; // Warten, bis die aktuelle Task beendet ist
                    }
                    catch (TaskCanceledException)
                    {
                        SimpleTrace.DebugError("Task was canceled as expected");
                    }
                    catch (Exception ex)
                    {

                        Console.WriteLine($"Error while stopping task: {ex.Message}");
                    }
                    finally
                    {
                        // The cancelled source cannot be used again, so a fresh one is made for
                        // the next task.
                        _cancellationTokenSource.Dispose();
                        _cancellationTokenSource = new CancellationTokenSource();
                    }
                }

                // Neue Task starten
                var cancellationToken = _cancellationTokenSource.Token;
                // Passing the token also means Task.Run does not start the action if the token is
                // already cancelled.
                _currentTask = Task.Run(() => taskAction(cancellationToken), cancellationToken);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Stoppt die aktuell laufende Task, falls eine Task läuft.
        /// </summary>
        public async Task StopTaskAsync()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(SingleTaskManager));
            }

            await _semaphore.WaitAsync();
            try
            {
                if (!_currentTask.IsCompleted)
                {
                    _cancellationTokenSource.Cancel(); // Abbruchsignal senden

                    try
                    {
                        await _currentTask; // Warten, bis die Task abbricht
                    }
                    catch (TaskCanceledException)
                    {
                        SimpleTrace.DebugError("Task was canceled as expected!");
                    }
                    catch (Exception ex)
                    {

                        Console.WriteLine($"Error while stopping task: {ex.Message}");
                    }
                    finally
                    {
                        _cancellationTokenSource.Dispose();
                        _cancellationTokenSource = new CancellationTokenSource(); // Neue Quelle für zukünftige Tasks
                    }
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Gibt Ressourcen frei.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                try
                {
                    _cancellationTokenSource.Cancel(); // Sicherstellen, dass jede laufende Task abgebrochen wird
                    // Waits at most 5 seconds; a task that ignores the token can still be running
                    // after Dispose returns.
                    _currentTask?.Wait(5000); // Warten, bis die aktuelle Task abgeschlossen ist (max. 5 Sekunden)
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error("SingleTaskManager - error on dispose: " + ex.Message);
                }
                finally
                {
                    _cancellationTokenSource.Dispose();
                    _semaphore.Dispose();
                }
            }
        }
    }
}
