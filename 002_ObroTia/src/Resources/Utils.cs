using ObroTia.GrowlNotifications;
using ObroTia.Model;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace ObroTia.Resources
{
    public static class Utils
    {
        /// <summary>
        /// Janela de notificações do programa.
        /// </summary>
        public static GrowlNotificationsWindow growlNotifications
        {
            get { return GrowlNotificationsWindow.Instancia; }
        }

        /// <summary>
        /// Procura na árvore visual o primeiro filho do tipo T com o nome dado; null se não existe.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            if (parent == null)
                return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject filho = VisualTreeHelper.GetChild(parent, i);
                if (filho is T && filho is FrameworkElement && ((FrameworkElement)filho).Name == name)
                    return (T)filho;

                T encontrado = FindChild<T>(filho, name);
                if (encontrado != null)
                    return encontrado;
            }
            return null;
        }

        /// <summary>
        /// Posição onde inserir um ramal que falta numa lista de opções: depois de "Inválido" e dos ramais de índice menor,
        /// antes das rotas e grupos.
        /// </summary>
        public static int getIndexToInsertRamais(List<IdentidadeModel> opcoes, int indice)
        {
            int posicao = 1;
            while (posicao < opcoes.Count && opcoes[posicao].tipo == "ramal" && opcoes[posicao].indice < indice)
                posicao++;
            return posicao;
        }

        /// <summary>
        /// "HH:mm" para minutos do dia.
        /// </summary>
        public static int HoraFormatadaParaMinutosDoDia(this string hora)
        {
            string[] partes = hora.Split(':');
            return int.Parse(partes[0]) * 60 + int.Parse(partes[1]);
        }

        /// <summary>
        /// Minutos do dia para "HH:mm".
        /// </summary>
        public static string MinutosDiaParaHoraFormatada(this int minutos)
        {
            return (minutos / 60).ToString("00") + ":" + (minutos % 60).ToString("00");
        }

        /// <summary>
        /// Conteúdo do arquivo CSV dos bilhetes: cabeçalho e uma linha por bilhete.
        /// </summary>
        public static string CreateCSVFile(List<BilheteDisplayModel> bilhetes)
        {
            StringBuilder csv = new StringBuilder();
            csv.AppendLine("Tipo;Via;Ramal;Categoria;Número Discado;Código Particular;Início;Duração;Data");
            foreach (BilheteDisplayModel b in bilhetes)
            {
                csv.AppendLine(string.Join(";", b.tipo, b.via, b.ramal, b.categoria, b.num_discado, b.cod_particular, b.inicio, b.duracao, b.data));
            }
            return csv.ToString();
        }
    }
}
