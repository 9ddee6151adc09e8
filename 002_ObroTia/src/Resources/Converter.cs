/*
 * Compares edited configuration values held in ConfigurationManager with their original snapshots.
 * Each converter returns Visibility.Visible when a field differs and Visibility.Hidden when it
 * matches, so WPF bindings can flag changed fields. The extension converters rebuild
 * RamalSendoEditado.original and .editado from ObjectExtensions.AsDictionary on every call, so
 * those shared fields always hold the pair for the extension converted last. The TI converter only
 * reads TISendoEditada. ConvertBack never writes anything back, so these bindings work one way
 * only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Controls;
using System.Collections.Generic;
using ObroTia.Resources;
using ObroTia.Model;
using ObroTia.ViewModel;

namespace ObroTia.Resources
{
    [ValueConversion(typeof(string), typeof(bool))]
    public class PorteiroVisibleConverter : DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must have the form "index|field". For example,
            // "2|destino_atendedor_interno" gives porteiro 2 and parametro
            // "destino_atendedor_interno". A parameter without '|' or with a non-numeric index
            // throws here, before the null check below.
            string[] parametros = parameter.ToString().Split(new char[] { '|' });
            int porteiro = Int16.Parse(parametros[0]);

            string parametro = parametros[1];
            bool mudou = false;
            // A null value returns Binding.DoNothing, which leaves the target's current visibility
            // unchanged instead of hiding it.
            if (value == null)
            {
                return Binding.DoNothing;
            }
            if (parametro == "destino_atendedor_interno")
            {
                // This field is an IdentidadeModel, so it is compared by indice and tipo. The
                // bound value is taken as the current side rather than re-read from
                // ConfigurationManager.porteiros.
                IdentidadeModel IdentificacaoOriginal = ConfigurationManager.porteirosOriginal[porteiro].destino_atendedor_interno;
                
                mudou = ((IdentidadeModel)value).indice != IdentificacaoOriginal.indice || ((IdentidadeModel)value).tipo != IdentificacaoOriginal.tipo;
            }
            else
            {
                // Both porteiro objects are flattened into name-to-value dictionaries. In this
                // branch the bound value only triggers re-evaluation and its content is ignored.
                // The field named by parametro must be a key in both dictionaries.
                Dictionary<string, object> antigo = new Dictionary<string, object>(ObjectExtensions.AsDictionary(ConfigurationManager.porteirosOriginal[porteiro]));
                Dictionary<string, object> novo = new Dictionary<string, object>(ObjectExtensions.AsDictionary(ConfigurationManager.porteiros[porteiro]));

                // Values are compared as text, so two values with equal ToString output count as
                // unchanged.
                mudou = antigo[parametro].ToString() != novo[parametro].ToString();
            }
            return mudou ? Visibility.Visible : Visibility.Hidden;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    [ValueConversion(typeof(string), typeof(bool))]
    public class ITAVisibleConverter : DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool mudou = false;
            // The parameter names the system field to check. A name not in the switch leaves mudou
            // false, so the result is Hidden.
            string parametro = parameter.ToString();
            switch (parametro)
            {
                case "destino_botao_emergencia":
                    // Emergency-button destinations count as changed when either indice or tipo
                    // differs.
                    mudou = ConfigurationManager.sistemaOriginal.destino_botao_emergencia.indice != ConfigurationManager.sistema.destino_botao_emergencia.indice || ConfigurationManager.sistemaOriginal.destino_botao_emergencia.tipo != ConfigurationManager.sistema.destino_botao_emergencia.tipo;
                    break;
                case "horarios":
                    List<AtuacaoExternaAutomaticaModel> antes = ConfigurationManager.atuacao_externa_automaticaOriginal;
                    List<AtuacaoExternaAutomaticaModel> depois = ConfigurationManager.atuacao_externa_automatica;
                    // Only this case uses value, which is parsed as the list index. For example,
                    // value "3" compares minuto_do_dia of entry 3 in the original and current
                    // automatic-actuation lists.
                    mudou = antes[Int16.Parse(value.ToString())].minuto_do_dia != depois[Int16.Parse(value.ToString())].minuto_do_dia;
                    break;
                case "tipo_atuacao_externa_automatica":
                    mudou = ConfigurationManager.sistema.tipo_atuacao_externa_automatica != ConfigurationManager.sistemaOriginal.tipo_atuacao_externa_automatica;
                    break;
                case "tempo_atuacao_externa":
                    mudou = ConfigurationManager.sistema.tempo_atuacao_externa != ConfigurationManager.sistemaOriginal.tempo_atuacao_externa;
                    break;
                case "numero_externo_botao_emergencia":
                    mudou = ConfigurationManager.sistema.numero_externo_botao_emergencia != ConfigurationManager.sistemaOriginal.numero_externo_botao_emergencia;
                    break;
            }
            return mudou ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    [ValueConversion(typeof(string), typeof(bool))]
    public class TIRamalIdentidadeVisibleConverter : DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Binding.DoNothing;
            }
            // The original snapshot must contain "ramal" as an IdentidadeModel and "teclas" as a
            // List<TeclaTIModel>.
            Dictionary<string, object> antigo = TISendoEditada.original;
            Dictionary<string, object> novo = TISendoEditada.editado;
            bool mudou = false;
            if (parameter.ToString().Equals("ramal"))
            {
                // tipo is compared ignoring case in the current culture, so values that differ
                // only by letter case count as unchanged.
                mudou = ((IdentidadeModel)value).indice != ((IdentidadeModel)antigo["ramal"]).indice || !((IdentidadeModel)value).tipo.Equals(((IdentidadeModel)antigo["ramal"]).tipo, StringComparison.CurrentCultureIgnoreCase);
            }
            else
            {
                // Any parameter other than "ramal" is a key index. For example, "4" compares the
                // bound function with teclas[4].funcao from the original snapshot.
                List<TeclaTIModel> antigoTeclas = (List<TeclaTIModel>)antigo["teclas"];
                IdentidadeModel funcao = (IdentidadeModel)value;
                mudou = funcao.indice != antigoTeclas[Int16.Parse(parameter.ToString())].funcao.indice || !funcao.tipo.Equals(antigoTeclas[Int16.Parse(parameter.ToString())].funcao.tipo, StringComparison.CurrentCultureIgnoreCase);
            }
            return mudou ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    [ValueConversion(typeof(string), typeof(bool))]
    public class RamalDespertadorVisibleConverter : DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a boxed int, the extension index used in both ramais lists. Rebuilding
            // the shared snapshots here replaces whatever another converter stored there.
            RamalSendoEditado.original = new Dictionary<string, object>(ObjectExtensions.AsDictionary(ConfigurationManager.ramaisOriginal[(int)value]));
            Dictionary<string, object> antigo = RamalSendoEditado.original;

            RamalSendoEditado.editado = new Dictionary<string, object>(ObjectExtensions.AsDictionary(ConfigurationManager.ramais[(int)value]));
            Dictionary<string, object> novo = RamalSendoEditado.editado;

            // The row shows as changed if any one of alarm type, formatted time or last-fired time
            // differs as text.
            return novo["tipo_despertador"].ToString() != antigo["tipo_despertador"].ToString()
                || novo["horaFormatada"].ToString() != antigo["horaFormatada"].ToString()
                || novo["horaFormatadaUltimoDisparo"].ToString() != antigo["horaFormatadaUltimoDisparo"].ToString() ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    public class RotasEspeciaisVisibleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The first element of the multi-binding is the extension number. No other element is
            // read.
            int numero = (int)values[0];

            RamalSendoEditado.original = new Dictionary<string, object>(ObjectExtensions.AsDictionary(ConfigurationManager.ramaisOriginal[numero]));
            Dictionary<string, object> antigo = RamalSendoEditado.original;

            RamalSendoEditado.editado = new Dictionary<string, object>(ObjectExtensions.AsDictionary(ConfigurationManager.ramais[numero]));
            Dictionary<string, object> novo = RamalSendoEditado.editado;
            // Object.Equals compares boxed values by value, so the four access categories are
            // checked for real differences and not for reference identity.
            return !antigo["categoriaAcessoRotaEspecial1"].Equals(novo["categoriaAcessoRotaEspecial1"]) 
                || !antigo["categoriaAcessoRotaEspecial2"].Equals(novo["categoriaAcessoRotaEspecial2"])
                || !antigo["categoriaAcessoRotaEspecial3"].Equals(novo["categoriaAcessoRotaEspecial3"])
                || !antigo["categoriaAcessoRotaEspecial4"].Equals(novo["categoriaAcessoRotaEspecial4"]) ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Returning null means no value is sent back to the sources.
            return null;
        }
    }

    [ValueConversion(typeof(string), typeof(bool))]
    public class RamaisEconomicosVisibleConverter : DependencyObject, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
            // Like the alarm converter, this one rebuilds the shared RamalSendoEditado pair for
            // the extension at index (int)value.
            RamalSendoEditado.original = new Dictionary<string, object>(ObjectExtensions.AsDictionary(ConfigurationManager.ramaisOriginal[(int)value]));
            Dictionary<string, object> antigo = RamalSendoEditado.original;

            RamalSendoEditado.editado = new Dictionary<string,object>(ObjectExtensions.AsDictionary(ConfigurationManager.ramais[(int)value]));
            Dictionary<string, object> novo = RamalSendoEditado.editado;

            // Only the two economy timers, for calls originated and calls answered, are compared,
            // and both are compared as text.
            return novo["tempo_ramal_economico_originada"].ToString() != antigo["tempo_ramal_economico_originada"].ToString()
                || novo["tempo_ramal_economico_atendida"].ToString() != antigo["tempo_ramal_economico_atendida"].ToString()? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
