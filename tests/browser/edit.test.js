// Browser tests of the Edit screen, jobs 1 to 11 of the module, on the site that `bash run.sh test`
// starts with the sample site loaded afresh (modules 1, 2 and 3 on Home, About and Contact, no links).
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { chromium } = require('playwright-core');

const SITE = 'http://127.0.0.1:8080/Default.aspx?mid=';
let browser, page;

before(async () => {
    browser = await chromium.launch({
        executablePath: '/usr/bin/chromium',
        args: ['--headless', '--no-sandbox', '--disable-gpu', '--disable-background-networking',
            '--disable-component-update', '--disable-sync', '--no-first-run']
    });
    page = await browser.newPage();
});

after(() => browser.close());

const $ = (id) => page.locator('#ctrEdit_' + id);
const open = (mid) => page.goto(SITE + mid);
// a click or a choice that posts the form back, waiting for the page it returns
const post = async (action) => {
    await Promise.all([page.waitForNavigation(), action()]);
    assert.doesNotMatch(await page.content(), /Error:|Server Error/);
};
const click = (id) => post(() => $(id).click());
const choose = (id, label) => post(() => $(id).selectOption({ label }));
const options = (id) => $(id).locator('option').allTextContents();
const links = () => $('tblCustomLinks').locator('a').evaluateAll((all) =>
    all.map((a) => [a.textContent, a.getAttribute('href'), a.title, a.target]));
const titles = async () => (await links()).map((l) => l[0]);
const linkRow = (title) => $('tblCustomLinks').locator('tr', { has: page.getByRole('link', { name: title, exact: true }) });
const rowButton = (title, what) => post(() => linkRow(title).locator(`input[id*="CustomDynaLink${what}"]`).click());

async function addLink(type, title, alt, fill) {
    await click('cmdAddNew');
    if (type !== 'Page') await click('radCustomLinkType' + (type === 'File' ? 'File' : 'URL'));
    await $('txtCustomTitle').fill(title);
    await $('txtCustomAlt').fill(alt);
    await fill();
    await click('cmdCustomSave');
}

test('job 1: a module with no links opens in reference mode, with help, copyright and logo', async () => {
    await open(1);
    assert.ok(await $('radReferencePage').isChecked());
    assert.ok(!(await $('radCustomLinks').isChecked()));
    assert.strictEqual(await $('hlkHelp').getAttribute('target'), '_blank');
    assert.match(await $('hlkHelp').getAttribute('href'), /DynaLinks\.02\.00\.01\.html$/);
    assert.strictEqual(await $('lblCopyright').textContent(), `Copyright ${new Date().getFullYear()} Example Software Co.`);
    assert.ok(await $('imgLogo').evaluate((img) => img.complete && img.naturalWidth > 0));
    assert.strictEqual(await $('tblCustomLinks').count(), 0);
});

test('jobs 3, 5 and 10: custom mode, each link type added, each validation message on its own mistake', async () => {
    await open(2);
    await click('radCustomLinks');
    assert.ok(await $('radCustomLinks').isChecked());
    assert.ok(await $('cmdAddNew').isVisible());

    await click('cmdAddNew');
    assert.ok(await $('radCustomLinkTypePage').isChecked());
    assert.deepStrictEqual(await options('ddlCustomPages'), ['- Select Page -', 'Home', 'About', 'Team', 'Contact']);
    await click('cmdCustomSave');
    assert.strictEqual(await $('lblCustomErrorMsg').textContent(), 'Please enter a title.');
    await $('txtCustomTitle').fill('Team');
    await click('cmdCustomSave');
    assert.strictEqual(await $('lblCustomErrorMsg').textContent(), 'Please select a page.');
    await $('ddlCustomPages').selectOption({ label: 'Team' });
    await click('cmdCustomSave');
    assert.strictEqual(await $('lblCustomErrorMsg').textContent(), 'Please enter an alternate text.');
    await $('txtCustomAlt').fill('Our team');
    await click('cmdCustomSave');
    assert.ok(!(await $('lblCustomErrorMsg').isVisible()));

    await click('cmdAddNew');
    await click('radCustomLinkTypeURL');
    await $('txtCustomTitle').fill('Example');
    await $('txtCustomAlt').fill('An example site');
    await $('txtCustomExtURL').fill(' ');
    await click('cmdCustomSave');
    assert.strictEqual(await $('lblCustomErrorMsg').textContent(), 'Please enter a URL.');
    await $('txtCustomExtURL').fill('http://example.org/page');
    await $('chkCustomExtWin').check();
    await click('cmdCustomSave');

    await click('cmdAddNew');
    await click('radCustomLinkTypeFile');
    await $('txtCustomTitle').fill('Guide');
    await $('txtCustomAlt').fill('The guide');
    await click('cmdCustomSave');
    assert.strictEqual(await $('lblCustomErrorMsg').textContent(), 'Please select a file.');
    assert.deepStrictEqual(await options('ddlCustomFolders'), ['- Select Folder -', 'Root', 'Docs/', 'Images/']);
    await choose('ddlCustomFolders', 'Images/');
    assert.deepStrictEqual(await options('ddlCustomFiles'), ['- Select File -', 'banner.jpg', 'logo.gif']);
    await choose('ddlCustomFolders', 'Docs/');
    assert.deepStrictEqual(await options('ddlCustomFiles'), ['- Select File -', 'guide.pdf', 'prices.pdf']);
    await $('ddlCustomFiles').selectOption({ label: 'guide.pdf' });
    await click('cmdCustomSave');

    await addLink('URL', 'Docs', 'Documentation', () => $('txtCustomExtURL').fill('http://example.org/docs'));
    assert.deepStrictEqual(await links(), [
        ['Team', '/About/Team.aspx', 'Our team', ''],
        ['Example', 'http://example.org/page', 'An example site', '_blank'],
        ['Guide', '/Portals/0/Docs/guide.pdf', 'The guide', ''],
        ['Docs', 'http://example.org/docs', 'Documentation', '']
    ]);
});

test('job 4: the saved links are listed on reopening, in order, with up and down but at the ends', async () => {
    await open(2);
    assert.ok(await $('radCustomLinks').isChecked());
    assert.deepStrictEqual(await titles(), ['Team', 'Example', 'Guide', 'Docs']);
    const buttons = await $('tblCustomLinks').locator('tr').evaluateAll((rows) => rows.map((row) =>
        [...row.querySelectorAll('input[type=image]')].map((b) => b.id.replace(/.*CustomDynaLink(\D+)\d+$/, '$1'))));
    const middle = ['Edit', 'Del', 'Up', 'Down'];
    assert.deepStrictEqual(buttons, [['Edit', 'Del', 'Down'], middle, middle, ['Edit', 'Del', 'Up']]);
});

test('job 8: up and down swap a link with its neighbour', async () => {
    await open(2);
    await rowButton('Team', 'Down');
    assert.deepStrictEqual(await titles(), ['Example', 'Team', 'Guide', 'Docs']);
    await rowButton('Docs', 'Up');
    assert.deepStrictEqual(await titles(), ['Example', 'Team', 'Docs', 'Guide']);
    await rowButton('Example', 'Down');
    await rowButton('Guide', 'Up');
    await rowButton('Guide', 'Up');
    assert.deepStrictEqual(await titles(), ['Team', 'Guide', 'Example', 'Docs']);
});

test('job 6: edit fills the form with the link and Save changes that same link', async () => {
    await open(2);
    await rowButton('Example', 'Edit');
    assert.ok(await $('radCustomLinkTypeURL').isChecked());
    assert.strictEqual(await $('txtCustomTitle').inputValue(), 'Example');
    assert.strictEqual(await $('txtCustomAlt').inputValue(), 'An example site');
    assert.strictEqual(await $('txtCustomExtURL').inputValue(), 'http://example.org/page');
    assert.ok(await $('chkCustomExtWin').isChecked());
    await $('txtCustomTitle').fill('Example site');
    await click('cmdCustomSave');

    await rowButton('Guide', 'Edit');
    assert.ok(await $('radCustomLinkTypeFile').isChecked());
    assert.strictEqual(await $('ddlCustomFolders').locator('option:checked').textContent(), 'Docs/');
    assert.strictEqual(await $('ddlCustomFiles').locator('option:checked').textContent(), 'guide.pdf');
    await $('ddlCustomFiles').selectOption({ label: 'prices.pdf' });
    await click('cmdCustomSave');

    await rowButton('Team', 'Edit');
    assert.ok(await $('radCustomLinkTypePage').isChecked());
    assert.strictEqual(await $('ddlCustomPages').locator('option:checked').textContent(), 'Team');
    assert.deepStrictEqual(await links(), [
        ['Team', '/About/Team.aspx', 'Our team', ''],
        ['Guide', '/Portals/0/Docs/prices.pdf', 'The guide', ''],
        ['Example site', 'http://example.org/page', 'An example site', '_blank'],
        ['Docs', 'http://example.org/docs', 'Documentation', '']
    ]);
});

test('job 7: delete asks first; No keeps the link, Yes removes it', async () => {
    await open(2);
    await rowButton('Docs', 'Del');
    assert.strictEqual(await $('lblCustomErrorMsg').textContent(), 'Do you really want to delete this quick link?');
    assert.strictEqual(await $('txtCustomTitle').inputValue(), 'Docs');
    await click('cmdCustomNo');
    assert.deepStrictEqual(await titles(), ['Team', 'Guide', 'Example site', 'Docs']);
    await rowButton('Docs', 'Del');
    assert.ok(await $('cmdCustomYes').isVisible());
    await click('cmdCustomYes');
    assert.deepStrictEqual(await titles(), ['Team', 'Guide', 'Example site']);
    await open(2);
    assert.deepStrictEqual(await titles(), ['Team', 'Guide', 'Example site']);
});

test('job 2: reference another module: its error, the save, and the module selected on reopening', async () => {
    await open(3);
    assert.deepStrictEqual(await options('ddlTabsReference'), ['- Select Page -', 'About - LeftPane (2)']);
    await click('cmdReferencedSave');
    assert.strictEqual(await $('lblReferencedErrorMsg').textContent(), 'Please select the page whose quick links this module shows.');
    await $('ddlTabsReference').selectOption({ label: 'About - LeftPane (2)' });
    await click('cmdReferencedSave');
    assert.strictEqual(await $('lblReferencedErrorMsg').textContent(), 'The referenced page was saved.');
    await open(3);
    assert.ok(await $('radReferencePage').isChecked());
    assert.strictEqual(await $('ddlTabsReference').locator('option:checked').textContent(), 'About - LeftPane (2)');
});

test('job 9: copy the links of another module after this one\'s own; Copy with no page chosen is refused', async () => {
    await open(1);
    await click('radCustomLinks');
    await addLink('URL', 'Own', 'Own link', () => $('txtCustomExtURL').fill('http://example.org/own'));
    await click('cmdCopyPage');
    assert.deepStrictEqual(await options('ddlTabsCopy'), ['- Select Page -', 'About - LeftPane (2)']);
    await click('cmdCopy');
    assert.strictEqual(await $('lblCopyPageErrorMsg').textContent(), 'Please select the page to copy the quick links from.');
    await $('ddlTabsCopy').selectOption({ label: 'About - LeftPane (2)' });
    await click('cmdCopy');
    assert.deepStrictEqual(await titles(), ['Own', 'Team', 'Guide', 'Example site']);
    await open(2);
    assert.deepStrictEqual(await titles(), ['Team', 'Guide', 'Example site']);
});

test('job 3: switching to reference mode and saving a reference replaces the module\'s own links', async () => {
    await open(1);
    await click('radReferencePage');
    assert.ok(await $('radReferencePage').isChecked());
    assert.strictEqual(await $('tblCustomLinks').count(), 0);
    await $('ddlTabsReference').selectOption({ label: 'About - LeftPane (2)' });
    await click('cmdReferencedSave');
    await click('radCustomLinks');
    assert.deepStrictEqual(await links(), []);
    await open(1);
    assert.ok(await $('radReferencePage').isChecked());
});

test('job 11: licensing shows the status and the licence service\'s refusal', async () => {
    await open(1);
    assert.ok(!(await $('txtSerialNumber').isVisible()));
    await click('btnLicensing');
    assert.strictEqual(await $('lblLicenseKeyMessage').textContent(), 'This product needs activated!');
    assert.ok(!(await $('imgCheckMark').isVisible()));
    await click('btnActivate');
    assert.strictEqual(await $('lblLicenseKeyMessage').textContent(), 'Please enter a valid serial number.');
    for (const serial of ['ABCD-1234', 'ZZZZ-9999']) {
        await $('txtSerialNumber').fill(serial);
        await click('btnActivate');
        assert.strictEqual(await $('lblLicenseKeyMessage').textContent(), 'The serial number was not found.');
    }
    await click('btnLicensing');
    assert.strictEqual(await $('lblLicenseKeyMessage').textContent(), 'This product needs activated!');
});
