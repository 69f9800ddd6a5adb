/*
 * Gacha screen contract: info, purchase and reset, starting and stopping an unlock, adding,
 * removing or skipping spins, and Back.
 */
namespace UI {
    public interface IGachaScreenModel {
        GachaScreenViewModel ViewModel { get; set; }

        void Info();
        void Purchase();
        void Reset();
        
        void StartUnlock();
        void StopUnlock();
        void AddSpin();
        void RemoveSpin();
        void SkipSpin();

        void Back();
    }
}
