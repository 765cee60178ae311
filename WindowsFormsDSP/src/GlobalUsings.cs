// The program's CRCs are those of the control library.
global using CRC = SyveTro.CRC;
