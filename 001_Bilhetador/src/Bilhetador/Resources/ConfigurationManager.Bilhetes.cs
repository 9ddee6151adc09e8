using Newtonsoft.Json;
using ObroTia.Model;
using System.Collections.Generic;

namespace ObroTia.Resources
{
    public static partial class ConfigurationManager
    {
        /// <summary>
        /// Lê da central conectada os bilhetes novos (a central envia cada bilhete uma vez), grava-os no banco e devolve quantos foram.
        /// </summary>
        public static int LerBilhetes()
        {
            if (conexao == null || !ConexaoUSB.DispositivoConectado())
                return 0;
            string cmdBuffer = conexao.EnviaComando(HTTPMessage.request_format("bilhetes"));
            if (cmdBuffer == null || cmdBuffer.Contains("200 OK") == false)
                return 0;
            HTTPMessage http_response = new HTTPMessage();
            http_response.response_format(cmdBuffer);
            List<BilheteModel> bilhetes = JsonConvert.DeserializeObject<List<BilheteModel>>(http_response.body) ?? new List<BilheteModel>();
            foreach (BilheteModel bilhete in bilhetes)
                bilhete.insert();
            return bilhetes.Count;
        }
    }
}
