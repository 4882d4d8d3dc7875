// Stand-in for the phone's UI thread and its dispatcher (Android's main Looper / iOS's main queue):
// one thread runs posted work in order; async continuations captured on it come back to it.
using Microsoft.Maui.Dispatching;

namespace MauiHost;

sealed class PhoneSynchronizationContext : SynchronizationContext
{
    readonly Queue<(SendOrPostCallback Callback, object State)> _queue = new();
    readonly Action<Exception> _onError;
    readonly Thread _thread;
    int _running; // work items queued or running
    int _asyncVoidCalls; // async void methods started on this thread and not yet finished
    bool _stopped;

    public PhoneSynchronizationContext(Action<Exception> onError)
    {
        _onError = onError;
        _thread = new Thread(Loop) { IsBackground = true, Name = "Phone UI thread" };
        _thread.Start();
    }

    public bool IsCurrentThread => Thread.CurrentThread == _thread;

    // No work queued or running and no async void method (e.g. a Clicked handler) still awaiting.
    public bool IsIdle(int running) => Volatile.Read(ref _running) <= running && Volatile.Read(ref _asyncVoidCalls) == 0;

    public override SynchronizationContext CreateCopy() => this;

    public override void OperationStarted() => Interlocked.Increment(ref _asyncVoidCalls);

    public override void OperationCompleted() => Interlocked.Decrement(ref _asyncVoidCalls);

    public override void Post(SendOrPostCallback d, object state)
    {
        lock (_queue)
        {
            if (_stopped)
                return;
            Interlocked.Increment(ref _running);
            _queue.Enqueue((d, state));
            Monitor.Pulse(_queue);
        }
    }

    public override void Send(SendOrPostCallback d, object state)
    {
        if (IsCurrentThread)
        {
            d(state);
            return;
        }
        using var done = new ManualResetEventSlim();
        Exception error = null;
        Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
        done.Wait();
        if (error != null)
            throw error;
    }

    public void Stop()
    {
        lock (_queue)
        {
            _stopped = true;
            Monitor.Pulse(_queue);
        }
        if (!IsCurrentThread)
            _thread.Join();
    }

    void Loop()
    {
        SetSynchronizationContext(this);
        while (true)
        {
            (SendOrPostCallback Callback, object State) item;
            lock (_queue)
            {
                while (_queue.Count == 0 && !_stopped)
                    Monitor.Wait(_queue);
                if (_stopped)
                    return;
                item = _queue.Dequeue();
            }
            try
            {
                item.Callback(item.State);
            }
            catch (Exception e)
            {
                // What would crash the app on a phone (an async void handler that throws) is handed on.
                _onError(e);
            }
            finally
            {
                Interlocked.Decrement(ref _running);
            }
        }
    }
}

sealed class PhoneDispatcher : IDispatcher, IDispatcherProvider
{
    readonly PhoneSynchronizationContext _context;

    public PhoneDispatcher(PhoneSynchronizationContext context) => _context = context;

    public bool IsDispatchRequired => !_context.IsCurrentThread;

    // Like a phone's platform: the UI thread has a dispatcher, other threads have none.
    public IDispatcher GetForCurrentThread() => _context.IsCurrentThread ? this : null;

    public bool Dispatch(Action action)
    {
        _context.Post(_ => action(), null);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Timer timer = null;
        timer = new Timer(_ => { timer.Dispose(); Dispatch(action); }, null, Timeout.Infinite, Timeout.Infinite);
        timer.Change(delay, Timeout.InfiniteTimeSpan);
        return true;
    }

    public IDispatcherTimer CreateTimer() => new PhoneDispatcherTimer(this);

    sealed class PhoneDispatcherTimer : IDispatcherTimer
    {
        readonly PhoneDispatcher _dispatcher;
        Timer _timer;

        public PhoneDispatcherTimer(PhoneDispatcher dispatcher) => _dispatcher = dispatcher;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            if (_timer != null)
                return;
            _timer = new Timer(_ => _dispatcher.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        void OnTick()
        {
            if (_timer == null)
                return;
            if (!IsRepeating)
                Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
