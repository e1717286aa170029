// Part of the stand-in for the Android device (stubs/HostAndroid, see README): the app's main thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace HostAndroid
{
    /// <summary>
    /// The app's main thread, as Android's main looper: one thread runs, in order, what is posted to
    /// it (BeginInvokeOnMainThread and the async continuations that its SynchronizationContext
    /// receives) and the timers that fall due (Device.StartTimer). It also tells when the app has
    /// nothing left to do.
    /// </summary>
    internal class LacoPrincipal : SynchronizationContext, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        /// <summary>
        /// How long the queue must stay empty before the app counts as idle: longer than the short
        /// delays that the app runs on worker threads before it posts back.
        /// </summary>
        private static readonly TimeSpan Quieto = TimeSpan.FromMilliseconds(250);

        /// <summary>
        /// How long an async void method that waits on nothing the host sees (an alert of a page
        /// never shown) may keep the app from counting as idle.
        /// </summary>
        private static readonly TimeSpan QuietoComOperacoes = TimeSpan.FromSeconds(5);

        /// <summary>A timer due within this time is waited for.</summary>
        private static readonly TimeSpan EmBreve = TimeSpan.FromMilliseconds(500);

        private readonly object trava = new object();
        private readonly Queue<Action> fila = new Queue<Action>();
        private readonly List<Temporizador> temporizadores = new List<Temporizador>();
        private readonly Thread thread;
        private readonly List<IDisposable> assinaturas = new List<IDisposable>();
        private int operacoesAsync;
        private int requisicoesHttp;
        private bool executando;
        private bool encerrado;
        private DateTime ultimaAtividade = DateTime.UtcNow;

        /// <summary>Receives what a posted action or timer throws; the app has crashed.</summary>
        public Action<Exception> ErroNaoTratado;

        /// <summary>Runs on the main thread after each posted action or timer.</summary>
        public Action AposCadaPasso;

        public LacoPrincipal()
        {
            assinaturas.Add(DiagnosticListener.AllListeners.Subscribe(this));
            thread = new Thread(Rodar) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool NaThreadPrincipal => Thread.CurrentThread == thread;

        /// <summary>Queues the action for the main thread; false once the loop has stopped.</summary>
        public bool Postar(Action acao)
        {
            lock (trava)
            {
                if (encerrado)
                    return false;
                fila.Enqueue(acao);
                ultimaAtividade = DateTime.UtcNow;
                Monitor.PulseAll(trava);
                return true;
            }
        }

        /// <summary>Runs the action on the main thread and waits for it; nothing runs once stopped.</summary>
        public void Invocar(Action acao)
        {
            if (NaThreadPrincipal)
            {
                acao();
                return;
            }
            Exception erro = null;
            using (var feito = new ManualResetEventSlim())
            {
                bool postado = Postar(() =>
                {
                    try { acao(); }
                    catch (Exception e) { erro = e; }
                    finally { feito.Set(); }
                });
                while (postado && !feito.Wait(100))
                {
                    lock (trava)
                        if (encerrado) return;
                }
            }
            if (erro != null)
                ExceptionDispatchInfo.Capture(erro).Throw();
        }

        public void IniciarTemporizador(TimeSpan intervalo, Func<bool> callback)
        {
            lock (trava)
            {
                temporizadores.Add(new Temporizador { Intervalo = intervalo, Callback = callback, Proximo = DateTime.UtcNow + intervalo });
                Monitor.PulseAll(trava);
            }
        }

        /// <summary>
        /// Waits until the app is idle: nothing queued or running for a short quiet time, no HTTP
        /// request under way, no async void method still running unless the user has to answer an
        /// alert (or it has been quiet for long), and no timer due soon. False when it is still busy
        /// after the given time.
        /// </summary>
        public bool EsperarOcioso(Func<bool> aguardandoUsuario, TimeSpan maximo)
        {
            var limite = DateTime.UtcNow + maximo;
            lock (trava)
            {
                while (true)
                {
                    var agora = DateTime.UtcNow;
                    if (encerrado)
                        return true;
                    if (fila.Count == 0 && !executando && agora - ultimaAtividade >= Quieto && requisicoesHttp == 0
                        && (operacoesAsync <= 0 || aguardandoUsuario() || agora - ultimaAtividade >= QuietoComOperacoes)
                        && !temporizadores.Any(t => t.Proximo <= agora + EmBreve))
                        return true;
                    if (agora > limite)
                        return false;
                    Monitor.Wait(trava, 10);
                }
            }
        }

        /// <summary>Stops the loop: what is queued is dropped, as when the process ends.</summary>
        public void Encerrar()
        {
            lock (trava)
            {
                encerrado = true;
                fila.Clear();
                temporizadores.Clear();
                Monitor.PulseAll(trava);
            }
            foreach (var assinatura in assinaturas)
                assinatura.Dispose();
        }

        public override void Post(SendOrPostCallback d, object state) => Postar(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invocar(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref operacoesAsync);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operacoesAsync);
            Tocar();
        }

        private void Rodar()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action proxima;
                lock (trava)
                {
                    while (true)
                    {
                        if (encerrado)
                            return;
                        if (fila.Count > 0)
                        {
                            proxima = fila.Dequeue();
                            break;
                        }
                        var agora = DateTime.UtcNow;
                        var temporizador = temporizadores.OrderBy(t => t.Proximo).FirstOrDefault();
                        if (temporizador != null && temporizador.Proximo <= agora)
                        {
                            temporizadores.Remove(temporizador);
                            proxima = () => Disparar(temporizador);
                            break;
                        }
                        Monitor.Wait(trava, temporizador == null ? Timeout.InfiniteTimeSpan : temporizador.Proximo - agora);
                    }
                    executando = true;
                }
                try
                {
                    proxima();
                    AposCadaPasso?.Invoke();
                }
                catch (Exception e)
                {
                    ErroNaoTratado?.Invoke(e);
                }
                lock (trava)
                {
                    executando = false;
                    ultimaAtividade = DateTime.UtcNow;
                    Monitor.PulseAll(trava);
                }
            }
        }

        private void Disparar(Temporizador temporizador)
        {
            if (temporizador.Callback())
            {
                temporizador.Proximo = DateTime.UtcNow + temporizador.Intervalo;
                lock (trava)
                    temporizadores.Add(temporizador);
            }
        }

        private void Tocar()
        {
            lock (trava)
            {
                ultimaAtividade = DateTime.UtcNow;
                Monitor.PulseAll(trava);
            }
        }

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            // HttpClient reports each request's start and stop here, whatever thread it runs on.
            if (listener.Name == "HttpHandlerDiagnosticListener")
                lock (trava)
                    assinaturas.Add(listener.Subscribe(this));
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> evento)
        {
            if (evento.Key == "System.Net.Http.HttpRequestOut.Start")
                Interlocked.Increment(ref requisicoesHttp);
            else if (evento.Key == "System.Net.Http.HttpRequestOut.Stop")
            {
                Interlocked.Decrement(ref requisicoesHttp);
                Tocar();
            }
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }

        void IObserver<DiagnosticListener>.OnError(Exception error) { }

        void IObserver<KeyValuePair<string, object>>.OnCompleted() { }

        void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }

        private class Temporizador
        {
            public TimeSpan Intervalo;
            public DateTime Proximo;
            public Func<bool> Callback;
        }
    }
}
