/*
 * Finds or creates the SQLite file AgenciaVirtual.db in the app's personal folder, then CriarBanco
 * runs the full schema script plus the update for a new file, or only the update for an existing
 * one.
 */
using Mono.Data.Sqlite;
using System;
using System.IO;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra.SQLs;

namespace Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra
{
    public class ConexaoBanco
    {
        public ConexaoBanco()
        {
            String path = "";
            String name = "AgenciaVirtual";
            path = Path.Combine(VariaveisAmbiente.AppPersonalDir, name + ".db");

            // Checked before CreateFile, so a file created here still counts as new and gets the
            // full schema later.
            exists = File.Exists(path);

            if (!exists)
                SqliteConnection.CreateFile(path);

            // Holds the file path itself, not a full connection string.
            StringConexao = path;

        }

        private bool exists { get; set; }

        public String StringConexao { get; set; }


        /// <summary>
        /// Returns the same connection it was given.
        /// </summary>
        public ISQLiteConnection CriarBanco(ISQLiteConnection conn)
        {
            if (!exists)
            {
                new SQL0001().CriarBanco(conn);
                new SQL0002().Atualizar(conn);
            }
            else
            {
                try
                {
                    new SQL0002().Atualizar(conn);
                }
                catch (Exception)
                {
                }
            }

            return conn;
        }
    }
}
