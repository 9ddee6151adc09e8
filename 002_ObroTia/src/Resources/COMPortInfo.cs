/*
 * Lists the machine's serial ports by asking WMI for Plug and Play devices whose caption contains
 * "(COM", then pulling the port name out of that caption.
 */
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;

namespace ObroTia.Resources
{
    public class COMPortInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Portas seriais da máquina ("COM3") com a descrição do dispositivo, pelo WMI.
        /// </summary>
        public static List<COMPortInfo> GetCOMPortsInfo()
        {
            List<COMPortInfo> portas = new List<COMPortInfo>();
            using (ManagementObjectSearcher busca = new ManagementObjectSearcher("SELECT Caption FROM Win32_PnPEntity WHERE Caption LIKE '%(COM%'"))
            {
                using (ManagementObjectCollection resultados = busca.Get())
                foreach (ManagementBaseObject dispositivo in resultados)
                using (dispositivo)
                {
                    string descricao = dispositivo["Caption"].ToString();
                    // A caption such as "USB Serial Device (COM3)" gives Name "COM3". Captions
                    // that passed the LIKE filter but have no digits after COM inside the
                    // parentheses are skipped.
                    Match porta = Regex.Match(descricao, @"\((COM\d+)\)");
                    if (porta.Success)
                        portas.Add(new COMPortInfo { Name = porta.Groups[1].Value, Description = descricao });
                }
            }
            // Ports come in the order WMI returns them; when none are found the list is empty.
            return portas;
        }
    }
}
