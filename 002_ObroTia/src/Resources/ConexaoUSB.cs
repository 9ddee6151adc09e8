/*
 * Connects the program to a simulated control unit and sends one programming field to it. The
 * constructor reports a device that is already connected and subscribes the caller's notification
 * callback. EnviaComando sends a request, passing both the request and the reply to the log
 * delegate. The static EnviaProgramacao refuses to send when the connected model and the
 * programming's model differ, then sends the field through ConfigurationManager.conexao and turns
 * the reply into a ResultadoReq.
 */
using System;
using System.Windows.Forms;
using USBShared;

namespace ObroTia.Resources
{
    public class ConexaoUSB
    {
        private static string resposta = "";
        private static int tentativas = 0;
        private readonly Action<string> log;

        public ConexaoUSB(Action<TipoEvento> notificacao, Action<string> log, object x)
        {
            this.log = log;
            // This check runs before Observa subscribes the callback, so a device connected at
            // construction produces a CONECTADO notification from this line.
            if (DispositivoConectado())
                notificacao(TipoEvento.CONECTADO);
            CentralSimulada.Observa(notificacao);
        }

        public static bool DispositivoConectado()
        {
            return CentralSimulada.Conectado();
        }

        public string EnviaComando(string request)
        {
            log(request);
            string retorno = CentralSimulada.Envia(request);
            log(retorno);
            return retorno;
        }

        public void ReleaseInterface()
        {
            log("Interface USB liberada");
        }
        
        public static ResultadoReq EnviaProgramacao(string campo, string programacao)
        {
            try
            {
                // Nothing is sent when the two model names differ, compared ignoring case in the
                // current culture. The caller gets Error and finds the reason in
                // ConfigurationManager.mensagemErro.
                if (!ConfigurationManager.central_conectada.Equals(ConfigurationManager.informacoes.firmware.modelo, StringComparison.CurrentCultureIgnoreCase))
                {
                    ConfigurationManager.mensagemErro = "Modelos de central da programação e conectada diferentes!";
                    return ResultadoReq.Error;
                }
                Logger.Log(campo);
                var reqPost = HTTPMessage.post_format(campo, programacao);
                String respostaPost = ConfigurationManager.conexao.EnviaComando(reqPost);

                Logger.Log(respostaPost);
                // Success is a substring match on "200 OK" anywhere in the reply. Any other reply
                // falls through to the Error return at the end.
                if ((respostaPost.Contains("200 OK")))
                {
                    return ResultadoReq.OK;
                }
                else
                {
                    Logger.Log("Erro ao enviar a programação");
                    ConfigurationManager.mensagemErro = "Erro ao enviar programação";
                }

            }
            catch (Exception ex)
            {

                // Exceptions are logged and then thrown again instead of being returned as Error.
                // This includes the NullReferenceException raised when central_conectada or the
                // reply is null.
                Logger.Log(ex.ToString());
                throw ex;
            }

            return ResultadoReq.Error;
        }
    }
}
