// Stand-in for Gma.QrCodeNet.Encoding, written from the project's calls: QrEncoder encodes a text with QRCoder and
// gives the module matrix (true = dark), without the quiet zone.
using QRCoder;

namespace Gma.QrCodeNet.Encoding
{
    public enum ErrorCorrectionLevel { L, M, Q, H }

    public class BitMatrix
    {
        private readonly bool[,] _Modules;
        public BitMatrix(bool[,] modules) { _Modules = modules; }
        public int Width => _Modules.GetLength(0);
        public int Height => _Modules.GetLength(1);
        public bool this[int x, int y] => _Modules[x, y];
    }

    public class QrCode
    {
        public QrCode(BitMatrix matrix) { Matrix = matrix; }
        public BitMatrix Matrix { get; }
    }

    public class QrEncoder
    {
        public QrEncoder(ErrorCorrectionLevel errorCorrectionLevel) { ErrorCorrectionLevel = errorCorrectionLevel; }

        public ErrorCorrectionLevel ErrorCorrectionLevel { get; }

        public QrCode Encode(string content)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(content ?? string.Empty, (QRCodeGenerator.ECCLevel)(int)ErrorCorrectionLevel))
            {
                const int quietZone = 4;
                int size = data.ModuleMatrix.Count - 2 * quietZone;
                var modules = new bool[size, size];
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                        modules[x, y] = data.ModuleMatrix[y + quietZone][x + quietZone];
                return new QrCode(new BitMatrix(modules));
            }
        }
    }
}
