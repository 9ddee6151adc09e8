using System;
using System.Windows.Forms;

namespace ObroTia.Resources
{
    public static class ConexaoUSB
    {
        private static string resposta = "";
        private static int tentativas = 0;
        
        public static ResultadoReq EnviaProgramacao(string campo, string programacao)
        {
            try
            {
                if (!ConfigurationManager.central_conectada.Equals(ConfigurationManager.informacoes.firmware.modelo, StringComparison.CurrentCultureIgnoreCase))
                {
                    ConfigurationManager.mensagemErro = "Modelos de central da programação e conectada diferentes!";
                    return ResultadoReq.Error;
                }
                Logger.Log(campo);
                var reqPost = HTTPMessage.post_format(campo, programacao);
                String respostaPost = ConfigurationManager.conexao.EnviaComando(reqPost);

                Logger.Log(respostaPost);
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

                Logger.Log(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                throw ex;
            }

            return ResultadoReq.Error;
        }
    }
}
