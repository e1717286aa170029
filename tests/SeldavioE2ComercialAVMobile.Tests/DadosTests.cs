/*
 * Exercises the data layer by opening the app's SQLite file in a temp folder, starting the
 * container and resolving the Aplic services from it. Every test begins with AbrirBanco, which
 * drops the static connection held in ConexaoBase, reopens or recreates AgenciaVirtual.db and runs
 * IOC.Iniciar again. Because that connection and the container are static, these tests depend on
 * the assembly setting that runs tests one at a time. SincronizarLocais seeds the region and
 * district tables that the name lookups read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Seldavio.E2.Comercial.AV.Mobile.Infra.Utils;
using Seldavio.E2.Comercial.AV.Mobile.IoC;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Classes.DTO;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Infra;
using Seldavio.E2.Comercial.AV.Mobile.Repositorio.Interfaces.Aplicacao;
using TinyIoC;

namespace SeldavioE2ComercialAVMobile.Tests
{
    /// <summary>
    /// The data layer as ApplicationController joins it: ConexaoBanco, then IOC.Iniciar, then the
    /// Aplic classes that the controllers resolve.
    /// </summary>
    public class DadosTests
    {
        private static readonly Seldavio.E2.Comercial.AV.Mobile.Repositorio.Utils.DadosAmbiente Amb = VariaveisAmbiente.DadosAmbiente;

        /// <summary>
        /// Sets the environment variable before reading the Personal folder, and leaves
        /// AppPersonalDir ending in a separator; the temp subfolder is created if missing, so later
        /// deletes of the file cannot fail for want of a directory.
        /// </summary>
        private static string CaminhoBanco()
        {
            // The folder that ApplicationController.InitLocalFiles gives the app, in a folder of the
            // tests' own, as the host stand-in does.
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DadosTests")).FullName);
            VariaveisAmbiente.AppPersonalDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar;
            return Path.Combine(VariaveisAmbiente.AppPersonalDir, "AgenciaVirtual.db");
        }

        private static void AbrirBanco(bool novo)
        {
            // The previous test's connection must be released before its file is deleted or opened
            // again; on the first call there is none, hence the null check.
            ConexaoBase.Conexao?.Dispose();
            // File.Delete raises no error when the file is absent, so a first run with novo set
            // works.
            if (novo)
                File.Delete(CaminhoBanco());
            else
                CaminhoBanco();

            var conexao = new ConexaoBanco();
            // The true argument makes sqlite-net store DateTime values as ticks, which the
            // ProximaLeitura round trip below depends on.
            ConexaoBase.Conexao = conexao.CriarBanco(new SQLite.SQLiteConnection(conexao.StringConexao, true));
            // Runs after the connection is assigned, so the services it registers see the new one.
            IOC.Iniciar();
        }

        private static T Resolver<T>() where T : class => TinyIoCContainer.Current.Resolve<T>();

        [Fact]
        public void ConexaoBancoCriaOBancoNovoEAtualizaOExistente()
        {
            AbrirBanco(novo: true);
            Assert.True(File.Exists(CaminhoBanco()));
            Assert.Equal(3, ConexaoBase.Conexao.GetTableInfo("BAIRROS").Count);
            Resolver<IAplicRegiao>().SincronizarRegioes(Amb, new List<Regiao> { new Regiao { CodigoRegiao = 1, Descricao = "Centro" } });
            // A file from before a column was added gets it back when it is opened again.
            ConexaoBase.Conexao.Execute("alter table LOGINS drop column PUSH_CONFIGURADO");

            // Reopens the same file without deleting it, so the region row and the altered LOGINS
            // table both survive into the check.
            AbrirBanco(novo: false);

            Assert.Contains(ConexaoBase.Conexao.GetTableInfo("LOGINS"), c => c.Name == "PUSH_CONFIGURADO");
            Assert.Equal("Centro", Resolver<IAplicRegiao>().RecuperarPorId(Amb, 1).Descricao);
        }

        [Fact]
        public void LoginsEUcsSalvosVoltam()
        {
            AbrirBanco(novo: true);
            var aplicUc = Resolver<IAplicUc>();
            var aplicLogins = Resolver<IAplicLogins>();

            aplicUc.Inserir(Amb, new Uc { CodigoUc = 10001, Nome = "Maria", ProximaLeitura = new DateTime(2026, 3, 10) });
            aplicLogins.Inserir(Amb, new Logins { CodigoUc = 10001, CodigoLogin = 7, Digito = 3, Apelido = "Casa", ReceberPush = 1 });
            var login = aplicLogins.RecuperarPorId(Amb, 10001);
            login.PushConfigurado = true;
            aplicLogins.Alterar(Amb, login);

            login = aplicLogins.RecuperarPorId(Amb, 10001);
            // Compares every saved field in one tuple, so a mismatch shows all of them together.
            Assert.Equal((7, 3, "Casa", 1, true), (login.CodigoLogin, login.Digito, login.Apelido, login.ReceberPush, login.PushConfigurado));
            var uc = Assert.Single(aplicUc.RecuperarTodos(Amb));
            Assert.Equal(("Maria", new DateTime(2026, 3, 10)), (uc.Nome, uc.ProximaLeitura));

            // A failed write is rolled back and leaves no transaction open.
            Assert.ThrowsAny<Exception>(() => aplicLogins.Inserir(Amb, new Logins { CodigoUc = 10001, Apelido = "Outra" }));
            // Checked right after the failure, since a left-open transaction would leak into the
            // next write on this shared connection.
            Assert.False(ConexaoBase.Conexao.IsInTransaction);
            Assert.Equal("Casa", Assert.Single(aplicLogins.RecuperarTodos(Amb)).Apelido);
        }

        private static void SincronizarLocais()
        {
            Resolver<IAplicRegiao>().SincronizarRegioes(Amb, new List<Regiao>
            {
                new Regiao { CodigoRegiao = 1, Descricao = "Centro" },
                new Regiao { CodigoRegiao = 2, Descricao = "Vila Nova" }
            });
            // The same district code in two regions: BAIRROS is keyed by the pair.
            Resolver<IAplicBairros>().SincronizarBairros(Amb, new List<Bairros>
            {
                new Bairros { CodigoRegiao = 1, CodigoBairro = 5, Descricao = "Jardim" },
                new Bairros { CodigoRegiao = 2, CodigoBairro = 5, Descricao = "Alto" }
            });
        }

        [Fact]
        public void DadosCadastraisTrazemBairroECidade()
        {
            AbrirBanco(novo: true);
            SincronizarLocais();
            // Region 2 with district 5 must resolve to "Alto" and "Vila Nova", not to region 1's
            // "Jardim", which shows the lookup uses both codes.
            Resolver<IAplicUc>().Inserir(Amb, new Uc { CodigoUc = 10001, Nome = "Maria", CodigoRegiao = 2, CodigoBairro = 5, LeituraAtualKwh = 1234.5m });

            var dados = Resolver<IAplicUc>().RecuperarDadosCadastraisPorUc(Amb, 10001);

            Assert.Equal(("Maria", "Alto", "Vila Nova", 1234.5m), (dados.Nome, dados.Bairro, dados.Cidade, dados.LeituraAtualKwh));
            // A UC code never inserted yields null rather than an empty record.
            Assert.Null(Resolver<IAplicUc>().RecuperarDadosCadastraisPorUc(Amb, 999));
        }

        [Fact]
        public void DesligamentosTrazemNomesOuOAviso()
        {
            AbrirBanco(novo: true);
            SincronizarLocais();

            var lista = Resolver<IAplicUc>().ProcessarDesligProgramadoMobile(Amb, new List<DesligProgramadoAgenciaDTO>
            {
                new DesligProgramadoAgenciaDTO { CodigoRegiao = 1, CodigoBairro = 5 },
                new DesligProgramadoAgenciaDTO { CodigoRegiao = 3, CodigoBairro = 5 }
            });

            // Region 3 was never synced, so both names fall back to the placeholder while the
            // first row, region 1 and district 5, gets "Centro" and "Jardim".
            Assert.Equal(new[] { ("Centro", "Jardim"), ("Informação não disponível", "Informação não disponível") },
                lista.Select(d => (d.Regiao, d.Bairro)));
        }
    }
}
