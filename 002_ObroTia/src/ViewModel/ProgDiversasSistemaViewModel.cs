/*
 * A view model for a settings screen: it shows the SistemaModel held by ConfigurationManager and
 * lets the user load defaults, undo edits, save or send it. Each command calls
 * ConfigurationManager and then calls Update, which re-reads ConfigurationManager.sistema and
 * notifies the view. Sending runs on a background task, and its result is handled back on the UI
 * thread. Two fixed option lists for combo boxes are built once, in the constructor.
 */
using Newtonsoft.Json;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ObroTia.ViewModel {
  public class ProgDiversasSistemaViewModel : ViewModelBase {

    private List<ComboDescObject> _acoesBurlaOpcoes;
    private List<ComboDescObject> _numeroToquesOpcoes;
    /// <summary>
    /// Points to ConfigurationManager.sistema. It is replaced on each Update, so edits bound to it
    /// go into that shared object.
    /// </summary>
    private SistemaModel _Sistema;

    public ProgDiversasSistemaViewModel() {

      // Each CanExecute returns true, so the view model never disables these commands.
      AbrirProgPadraoModal = new RelayCommand(() => { AbrirProgPadraoModalExec(); }, () => true);
      AbreCancelaProgramacaoModal = new RelayCommand(() => { AbreCancelaProgramacaoModalExec(); }, () => true);
      SalvaProgramacao = new RelayCommand(() => { SalvaProgramacaoExec(); }, () => true);
      EnviaProgramacao = new RelayCommand(() => { EnviaProgramacaoExec(); }, () => true);

      acoesBurlaOpcoes = new List<ComboDescObject>();
      acoesBurlaOpcoes.Add(new ComboDescObject(0, "Nada"));
      acoesBurlaOpcoes.Add(new ComboDescObject(1, "Disca '1'"));
      acoesBurlaOpcoes.Add(new ComboDescObject(2, "Derruba"));

      numeroToquesOpcoes = new List<ComboDescObject>();
      // Adds five entries with values 3 to 7. Each label is its own digit, so value 5 shows "5".
      for (int i = 3; i <= 7; i++) {
        numeroToquesOpcoes.Add(new ComboDescObject(i, i.ToString("0")));
      }

      Construtor();
    }

    public RelayCommand AbrirProgPadraoModal { get; private set; }
    public void AbrirProgPadraoModalExec() {
      MessageBoxButton buttons = MessageBoxButton.OKCancel;
      MessageBoxResult result = ModernDialog.ShowMessage("Confirma aplicar programação padrão?", "Alerta", buttons);
      if (result.Equals(MessageBoxResult.OK)) {
        // Calls the same loader as the undo command, but with true. Update then picks up the
        // reloaded ConfigurationManager.sistema.
        ConfigurationManager.progDiversasSistemaCarregaPadrao(true);
        Update();
        Utils.growlNotifications.AddNotification(new Notification {
          Title = "Sucesso",
          ImageUrl = null,
          Message = "Programação padrão de Programações Diversas Sistema aplicada."
        });
      }
    }

    public RelayCommand AbreCancelaProgramacaoModal { get; private set; }
    public void AbreCancelaProgramacaoModalExec() {
      MessageBoxButton buttons = MessageBoxButton.OKCancel;
      MessageBoxResult result = ModernDialog.ShowMessage("Confirma desfazer programação alterada?", "Alerta", buttons);
      if (result.Equals(MessageBoxResult.OK)) {
        // The false flag is the only difference from the defaults command.
        ConfigurationManager.progDiversasSistemaCarregaPadrao(false);
        Update();
        Utils.growlNotifications.AddNotification(new Notification {
          Title = "Sucesso",
          ImageUrl = null,
          Message = "Programação de Programações Diversas Sistema desfeita."
        });
      }
    }


    public RelayCommand EnviaProgramacao { get; private set; }
    public void EnviaProgramacaoExec() {
      ConfigurationManager.telaLoading(true);
      // Runs the send off the UI thread. The loading overlay shown above is hidden only in the
      // callback, whatever the result.
      Task.Run(() => {
        return ConfigurationManager.progDiversasSistemaEnviaProgramacao();
      }).ContinueWith(antecedent => {
        callback_EnviaProgramacao(antecedent.Result);
      });
    }
    private void callback_EnviaProgramacao(ResultadoReq resultado) {
      // The continuation runs on a thread-pool thread, so dialogs and notifications must be
      // marshalled to the UI dispatcher. Any ResultadoReq other than OK or Error only hides the
      // overlay.
      Application.Current.Dispatcher.Invoke(new Action(() => {
        ConfigurationManager.telaLoading(false);
        switch (resultado) {
          case ResultadoReq.OK:
            Utils.growlNotifications.AddNotification(new Notification {
              Title = "Sucesso",
              ImageUrl = null,
              Message = "Programação de Programações Diversas Sistem enviadas para a central."
            });
            break;
          case ResultadoReq.Error:
            ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
            // Clears the shown text so a later error does not repeat this message.
            ConfigurationManager.mensagemErroClear();
            break;
        }
      }));
    }

    public RelayCommand SalvaProgramacao { get; private set; }
    public void SalvaProgramacaoExec() {
      // Saves synchronously on the UI thread. The screen is refreshed only on OK, so after an
      // Error the edited values stay as they are.
      ResultadoReq resultado = ConfigurationManager.progDiversasSalvaProgramacao();

      switch (resultado) {
        case ResultadoReq.OK:
          Utils.growlNotifications.AddNotification(new Notification {
            Title = "Sucesso",
            ImageUrl = null,
            Message = "Programação de Programações Diversas Sistema salva."
          });
          Update();
          break;
        case ResultadoReq.Error:
          ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
          ConfigurationManager.mensagemErroClear();
          break;
      }
    }

    private void Construtor() {
      Logger.Log("Construindo VM");
      Sistema = ConfigurationManager.sistema;
    }

    public void Update() {
      Construtor();
      // An empty property name tells bindings that every property changed, so both option lists
      // and Sistema are re-read.
      RaisePropertyChanged(String.Empty);
    }

    public List<ComboDescObject> acoesBurlaOpcoes {
      get { return _acoesBurlaOpcoes; }
      set { _acoesBurlaOpcoes = value; }
    }

    public List<ComboDescObject> numeroToquesOpcoes {
      get { return _numeroToquesOpcoes; }
      set { _numeroToquesOpcoes = value; }
    }

    public SistemaModel Sistema {
      get {
        return _Sistema;
      }
      set {
        _Sistema = value;
        // Notifies on every assignment, even when the same instance is set again, as happens on
        // each Update.
        RaisePropertyChanged("Sistema");
      }
    }
  }
}
