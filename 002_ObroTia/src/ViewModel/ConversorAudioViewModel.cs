/*
 * Backs the audio conversion screen: the user picks an MP3 or WAV file and a destination folder,
 * then starts the conversion. ConverterArquivoExec runs a chain of worker tasks. ExecutaConversao
 * resamples the source into a temporary 8000 Hz, 16-bit, mono WAV, then cortaAudio keeps at most
 * the first 30 seconds of it in the destination folder, and callback_CortaAudio deletes the
 * temporary file and updates the UI. All three steps build their file names from tipoMensagem, so
 * it must not change while a conversion is running. The loading screen shown at the start is
 * hidden only in that final callback.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using System.Management;

namespace ObroTia.ViewModel
{
    public class ConversorAudioViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
		#region Public Properties

		/// <summary>
		/// Full path of the chosen audio file. ConverterArquivoExec refuses to run while it is
		/// empty, and its extension decides whether the MP3 or the WAV decoding path is used.
		/// </summary>
		private string _NomeArquivoEscolhido;
        public string NomeArquivoEscolhido
        {
            get
            {
                return _NomeArquivoEscolhido;
            }

            set
            {
                _NomeArquivoEscolhido = value;
                RaisePropertyChanged("NomeArquivoEscolhido");
            }
        }

        /// <summary>
        /// File name without its folder, set together with NomeArquivoEscolhido for display.
        /// </summary>
        private string _NomeArquivo;
        public string NomeArquivo
        {
            get
            {
                return _NomeArquivo;
            }

            set
            {
                _NomeArquivo = value;
                RaisePropertyChanged("NomeArquivo");
            }
        }

        /// <summary>
        /// Folder chosen for the output; the final file is written here as tipoMensagem followed by
        /// ".wav".
        /// </summary>
        private string _DestinoArquivoConvertido;
        public string DestinoArquivoConvertido
        {
            get
            {
                return _DestinoArquivoConvertido;
            }

            set
            {
                _DestinoArquivoConvertido = value;
                RaisePropertyChanged("DestinoArquivoConvertido");
            }
        }

        /// <summary>
        /// Set to the current tipoMensagem only when a destination folder is confirmed, so it holds
        /// the message type in effect at the time the folder was picked.
        /// </summary>
        private string _mensagemDisaArquivo;
        public string mensagemDisaArquivo
        {
            get
            {
                return _mensagemDisaArquivo;
            }

            set
            {
                _mensagemDisaArquivo = value;
                RaisePropertyChanged("mensagemDisaArquivo");
            }
        }

        
        /// <summary>
        /// Selected message code, "msdia" by default. It is the file name for both the temporary
        /// WAV and the final output, so only the codes in MensagemOpcoes end up as file names.
        /// </summary>
        private string _tipoMensagem;
        public string tipoMensagem
        {
            get
            {
                return _tipoMensagem;
            }

            set
            {
                _tipoMensagem = value;
                RaisePropertyChanged("tipoMensagem");
            }
        }

        /// <summary>
        /// Combo items pairing a code with its label. The setter raises no change notification, so
        /// replacing the list after binding is not seen by the view.
        /// </summary>
        private List<ComboStringObject> _MensagemOpcoes;
        public List<ComboStringObject> MensagemOpcoes
        {
            get
            {
                return _MensagemOpcoes;
            }

            set
            {
                _MensagemOpcoes = value;
            }
        }
        #endregion

        #region public commands

        /// <summary>
        /// Static, so every instance shares one dialog; AbrirArquivoConversaoExec disposes the
        /// previous dialog before it creates a new one.
        /// </summary>
        static private System.Windows.Forms.OpenFileDialog openFileDialog1;

        public ConversorAudioViewModel()
        {
            AbrirArquivoConversao = new RelayCommand(() => AbrirArquivoConversaoExec(), () => true);
            ConverterArquivo = new RelayCommand(() => ConverterArquivoExec(), () => true);
            AbrirEscolhaLocalArquivo = new RelayCommand(() => AbrirEscolhaLocalArquivoExec(), () => true);
           
            MensagemOpcoes = new List<ComboStringObject>();
            MensagemOpcoes.Add(new ComboStringObject("msdia", "Diurna"));
            MensagemOpcoes.Add(new ComboStringObject("msnot", "Noturna"));

            tipoMensagem = "msdia";
        }


        #region AbrirLocalArquivoConvertido


        public RelayCommand AbrirEscolhaLocalArquivo { get; private set; }

        public void AbrirEscolhaLocalArquivoExec()
        {
            var t = new System.Windows.Forms.FolderBrowserDialog();
            t.Description = "Selecione o destino do arquivo a ser convertido";

            t.ShowNewFolderButton = true;
            t.RootFolder = Environment.SpecialFolder.MyComputer;

            // Cancelling leaves DestinoArquivoConvertido and mensagemDisaArquivo unchanged.
            if (t.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DestinoArquivoConvertido = t.SelectedPath;

                mensagemDisaArquivo = tipoMensagem;
            }
            t.Dispose();
        }

        #endregion


        #region AbrirArquivoConversao


        public RelayCommand AbrirArquivoConversao { get; private set; }

        public void AbrirArquivoConversaoExec()
        {
            // The null-conditional call lets the first use go ahead when no dialog exists yet.
            openFileDialog1?.Dispose();
            openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

            openFileDialog1.Title = "Abrir arquivo para conversão";
            // Only .wav and .mp3 are offered; ExecutaConversao treats any extension other than
            // .mp3 as WAV.
            openFileDialog1.Filter = "Arquivos de Áudio|*.wav;*.mp3";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.Multiselect = false;

            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                NomeArquivoEscolhido = openFileDialog1.FileName;
                NomeArquivo = openFileDialog1.SafeFileName;
            }

        }

        #endregion


        #region ConverterArquivo


        public RelayCommand ConverterArquivo { get; private set; }

        public void ConverterArquivoExec()
        {
            // Both the source file and the destination are needed, because the later steps combine
            // them into file paths.
            if (string.IsNullOrEmpty(NomeArquivoEscolhido) || string.IsNullOrEmpty(DestinoArquivoConvertido))
            {
                FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Escolha o arquivo de áudio e o destino.", "Alerta", MessageBoxButton.OK);
                return;
            }

            // Every branch of the continuations below ends in callback_CortaAudio, which hides
            // this loading screen again.
            Resources.ConfigurationManager.telaLoading(true);

            // Conversion runs on a thread-pool thread. The continuation picks the next step: after
            // a fault it cleans up with false, otherwise it starts the trimming stage.
            var task = Task.Run(() =>
            {
                ExecutaConversao();

            }).ContinueWith(antecedent =>
            {
                if (antecedent.IsFaulted)
                    callback_CortaAudio(false);
                else
                    callback_Conversao();
            });

        }


        /// <summary>
        /// Second stage: trims the temporary WAV into the destination on another worker thread,
        /// shows the inner exception if that fails, and then always calls callback_CortaAudio with
        /// the outcome.
        /// </summary>
        private void callback_Conversao()
        {
            var task = Task.Run(() =>
            {
                cortaAudio();
            }).ContinueWith(antecedent =>
            {
                if (antecedent.IsFaulted)
                    System.Windows.Forms.MessageBox.Show(antecedent.Exception.InnerException.ToString());
                callback_CortaAudio(!antecedent.IsFaulted);
            });
            

        }


        /// <summary>
        /// Reads the temporary WAV written by ExecutaConversao. Longer than 30 s: passes end =
        /// total minus 30 s, so TrimWavFile keeps the first 30 s (45 s in gives end 15 s and 30 s
        /// out). Otherwise the file is copied unchanged, overwriting any existing output.
        /// </summary>
        private void cortaAudio()
        {
            string destinoAudioCortado = DestinoArquivoConvertido + "\\" + tipoMensagem + ".wav";
            string destinoAudioCortar = System.IO.Path .GetTempPath()+ "\\" + tipoMensagem + ".wav";


            using (var reader = new NAudio.Wave.WaveFileReader(destinoAudioCortar))
            {
                if (reader.TotalTime > TimeSpan.FromSeconds(30))
                {
                    TrimWavFile(destinoAudioCortar, destinoAudioCortado, TimeSpan.Zero, reader.TotalTime.Subtract(TimeSpan.FromSeconds(30)));
                }
                else
                {
                    File.Copy(destinoAudioCortar, destinoAudioCortado, true);
                }
            }

        }

        /// <summary>
        /// Final step for both success and failure. It deletes the temporary WAV, then on the UI
        /// thread hides the loading screen and, only on success, adds a notification naming the
        /// output file.
        /// </summary>
        private void callback_CortaAudio(bool sucesso)
        {
            File.Delete(System.IO.Path.GetTempPath() + "\\" + tipoMensagem + ".wav");

            // Dispatcher.Invoke is needed because this runs on a continuation's worker thread, and
            // UI elements may only be touched on the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {
                Resources.ConfigurationManager.telaLoading(false);

                if (!sucesso)
                    return;

                Resources.Utils.growlNotifications.AddNotification(
                    new GrowlNotifications.Notification()
                    {
                        Title = "Sucesso",
                        ImageUrl = null,
                        Message = "Arquivo [u][b]" + tipoMensagem + ".wav[/b][/u] convertido com sucesso."
                    });
            });
        }


        /// <summary>
        /// Decodes the chosen file into the temporary WAV named after tipoMensagem. MP3 input is
        /// read with Mp3FileReader and anything else goes through ReadWaveFile; both resample
        /// through MediaFoundationResampler to 8000 Hz, 16-bit, mono.
        /// </summary>
        public void ExecutaConversao()
        {
            try
            {
                string extensaoArquivo = Path.GetExtension(NomeArquivoEscolhido);

                string destinoArquivo = Path.GetTempPath() + "\\" + tipoMensagem + ".wav";

                if (extensaoArquivo.Equals(".mp3", StringComparison.CurrentCultureIgnoreCase))
                {
                    using (NAudio.Wave.Mp3FileReader reader = new NAudio.Wave.Mp3FileReader(NomeArquivoEscolhido))
                    {
                        var outFormat = new NAudio.Wave.WaveFormat(8000, 16, 1);

                        using (NAudio.Wave.MediaFoundationResampler resampler = new NAudio.Wave.MediaFoundationResampler(reader, outFormat))
                        {
                            NAudio.Wave.WaveFileWriter.CreateWaveFile(destinoArquivo, resampler);
                        }
                    }
                }
                else
                {
                    ReadWaveFile(NomeArquivoEscolhido, destinoArquivo);
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                // Rethrowing after the message box leaves the task faulted, so the continuation in
                // ConverterArquivoExec takes its failure branch.
                throw;
            }
        }

        /// <summary>
        /// Resamples a WAV file to 8000 Hz, 16-bit, mono and writes the result to tempFile; the
        /// input must be readable by WaveFileReader.
        /// </summary>
        public static void ReadWaveFile(string input, string tempFile)
        {
            using (var reader = new NAudio.Wave.WaveFileReader(input))
            {
                var outFormat = new NAudio.Wave.WaveFormat(8000, 16, 1);

                using (var writer = new NAudio.Wave.MediaFoundationResampler(reader, outFormat))
                {
                    NAudio.Wave.WaveFileWriter.CreateWaveFile(tempFile, writer);
                }
            }
        }

        #endregion


        #region Funções Auxiliares

        /// <summary>
        /// Turns the times into byte offsets and keeps the data up to Length minus the end offset.
        /// At 8000 Hz, 16-bit mono, AverageBytesPerSecond is 16000, so 16 bytes per ms. An end of
        /// 15 s gives 240000, already a multiple of BlockAlign 2. A 45 s file holds 720000 bytes,
        /// which leaves 480000 bytes, the first 30 s.
        /// </summary>
        public static void TrimWavFile(string input, string output, TimeSpan start, TimeSpan end)
        {
            using (var reader = new NAudio.Wave.WaveFileReader(input))
            {
                using (var writer = new NAudio.Wave.WaveFileWriter(output, reader.WaveFormat))
                {
                    int bytesPerMillisecond = reader.WaveFormat.AverageBytesPerSecond / 1000;

                    Console.WriteLine(bytesPerMillisecond.ToString());

                    int startPos = (int)start.TotalMilliseconds * bytesPerMillisecond;
                    // Rounding down to whole sample frames keeps the copy from starting or
                    // stopping in the middle of a frame.
                    startPos = startPos - startPos % reader.WaveFormat.BlockAlign;

                    int endPos = (int)end.TotalMilliseconds * bytesPerMillisecond;
                    endPos = endPos - endPos % reader.WaveFormat.BlockAlign;

                    // This is passed as the stopping byte position below, which equals the number
                    // of bytes kept when start is zero, as in cortaAudio.
                    int length = (int)reader.Length - endPos;

                    TrimWavFile(reader, writer, startPos, length);
                }
                reader.Dispose();
            }
            
        }

        /// <summary>
        /// Copies data bytes from startPosition up to byte position endPosition in chunks of at
        /// most 1024. Each read asks for no more than what remains, so the output stops exactly at
        /// endPosition.
        /// </summary>
        private static void TrimWavFile(NAudio.Wave.WaveFileReader reader, NAudio.Wave.WaveFileWriter writer, int startPosition, int endPosition)
        {
            reader.Position = startPosition;
            byte[] buffer = new byte[1024];
            while (reader.Position < endPosition)
            {
                int bytesRequired = (int)(endPosition - reader.Position);
                if (bytesRequired > 0)
                {
                    int bytesToRead = Math.Min(bytesRequired, buffer.Length);
                    int bytesRead = reader.Read(buffer, 0, bytesToRead);
                    if (bytesRead > 0)
                    {
                        writer.Write(buffer, 0, bytesRead);
                    }
                }
            }
        }


        #endregion

        #endregion




    }

    /// <summary>
    /// Value and label pair for combo boxes: value is the code the view model stores, descricao is
    /// the text shown.
    /// </summary>
    public class ComboStringObject
    {
        public string value { get; set; }
        public string descricao { get; set; }

        public ComboStringObject(string value, string desc)
        {
            this.value = value;
            this.descricao = desc;
        }
    }

}
